/*
 * Base wrapper for native persistent objects that may also be subclassed in C#: the public
 * constructor creates the native object and connects a callback, so native calls to getId can
 * reach a managed override.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IPersistent : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPersistent(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPersistent obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPersistent() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwnBase) {
        swigCMemOwnBase = false;
        ZenvoLinPINVOKE.delete_IPersistent(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public IPersistent() : this(ZenvoLinPINVOKE.new_IPersistent(), true) {
    SwigDirectorConnect();
  }

  public virtual int getId() {
    int ret = ZenvoLinPINVOKE.IPersistent_getId(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The delegate is bound only when a subclass declares getId; otherwise swigDelegate0 stays null
  /// and null goes to the connect call.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("getId", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIPersistent_0(SwigDirectorMethodgetId);
    ZenvoLinPINVOKE.IPersistent_director_connect(swigCPtr, swigDelegate0);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, methodTypes, null);
    // DeclaringType is IPersistent itself when getId is not overridden, which makes this false.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IPersistent));
    return hasDerivedMethod;
  }

  private int SwigDirectorMethodgetId() {
    return getId();
  }

  public delegate int SwigDelegateIPersistent_0();

  /// <summary>
  /// Held in a field so the delegate handed to native code is not collected while this object
  /// lives.
  /// </summary>
  private SwigDelegateIPersistent_0 swigDelegate0;

  private static Type[] swigMethodTypes0 = new Type[] { };
}

}
