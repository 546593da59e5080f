/*
 * Wraps a native meta link object that exposes a display name and a URL, and lets a managed
 * subclass override getId, getDisplayName and getUrl so native callers reach the overrides. It
 * keeps its own native pointer alongside the one held by its IPersistent base, and Dispose
 * releases its own pointer before the base's.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IMetaLink : IPersistent {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;
  private SwigDelegateIMetaLink_0 swigDelegate0;
  private SwigDelegateIMetaLink_1 swigDelegate1;
  private SwigDelegateIMetaLink_2 swigDelegate2;

  /// <summary>
  /// The base receives an upcast pointer and always owns it, while this class records the original
  /// pointer and cMemoryOwn separately.
  /// </summary>
  internal IMetaLink(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IMetaLink_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IMetaLink obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMetaLink() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IMetaLink(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual SyncString getDisplayName() {
    // The result is wrapped as an owning SyncString before any pending native exception is
    // rethrown.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IMetaLink_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getUrl() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IMetaLink_getUrl(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public IMetaLink() : this(ZenvoLinPINVOKE.new_IMetaLink(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // getId is checked on the runtime type like the other two methods; the empty type arrays
    // select the parameterless overloads.
    if (SwigDerivedClassHasMethod("getId", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIMetaLink_0(SwigDirectorMethodgetId);
    if (SwigDerivedClassHasMethod("getDisplayName", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIMetaLink_1(SwigDirectorMethodgetDisplayName);
    if (SwigDerivedClassHasMethod("getUrl", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIMetaLink_2(SwigDirectorMethodgetUrl);
    ZenvoLinPINVOKE.IMetaLink_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IMetaLink));
    return hasDerivedMethod;
  }

  private int SwigDirectorMethodgetId() {
    return getId();
  }

  private IntPtr SwigDirectorMethodgetDisplayName() {
    // Native code receives the raw handle of the returned SyncString, or zero when the override
    // returns null.
    return SyncString.getCPtr(getDisplayName()).Handle;
  }

  private IntPtr SwigDirectorMethodgetUrl() {
    return SyncString.getCPtr(getUrl()).Handle;
  }

  public delegate int SwigDelegateIMetaLink_0();
  public delegate IntPtr SwigDelegateIMetaLink_1();
  public delegate IntPtr SwigDelegateIMetaLink_2();

  private static Type[] swigMethodTypes0 = new Type[] {  };
  private static Type[] swigMethodTypes1 = new Type[] {  };
  private static Type[] swigMethodTypes2 = new Type[] {  };
}

}
