/*
 * Lets managed code receive native conflict callbacks by subclassing this visitor. The public
 * constructor creates a native visitor owned by this wrapper and connects delegates for the visit
 * methods that a subclass overrides. Native code then calls those delegates, which wrap the raw
 * conflict pointer and dispatch to the virtual method. A direct call to a visit method that is not
 * overridden goes to the native implementation.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncConflictVisitor : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ISyncConflictVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncConflictVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncConflictVisitor() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ISyncConflictVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void visitNamingConflict(ISyncNamingConflict conflict) {
    ZenvoLinPINVOKE.ISyncConflictVisitor_visitNamingConflict(swigCPtr, ISyncNamingConflict.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitFieldsConflict(ISyncFieldsConflict conflict) {
    ZenvoLinPINVOKE.ISyncConflictVisitor_visitFieldsConflict(swigCPtr, ISyncFieldsConflict.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public delegate void SwigDelegateISyncConflictVisitor_0(IntPtr conflict);
  public delegate void SwigDelegateISyncConflictVisitor_1(IntPtr conflict);

  /// <summary>
  /// Only this constructor connects the delegates; wrappers made from an existing pointer through
  /// the internal constructor never register any.
  /// </summary>
  public ISyncConflictVisitor() : this(ZenvoLinPINVOKE.new_ISyncConflictVisitor(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // A delegate is created only for an overridden method; the other field stays null and is
    // passed to director_connect as null.
    if (SwigDerivedClassHasMethod("visitNamingConflict", swigMethodTypes0)) swigDelegate0 = new SwigDelegateISyncConflictVisitor_0(SwigDirectorMethodvisitNamingConflict);
    if (SwigDerivedClassHasMethod("visitFieldsConflict", swigMethodTypes1)) swigDelegate1 = new SwigDelegateISyncConflictVisitor_1(SwigDirectorMethodvisitFieldsConflict);
    ZenvoLinPINVOKE.ISyncConflictVisitor_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // Looks up the method by exact parameter types on the runtime type. The declaring type is a
    // strict subclass only when a derived class overrides the method, so a plain
    // ISyncConflictVisitor returns false for both methods.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ISyncConflictVisitor));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodvisitNamingConflict(IntPtr conflict) {
    // Wraps the callback's pointer with ownership set to true before dispatching to the overridden
    // method.
    visitNamingConflict(new ISyncNamingConflict(conflict, true));
  }

  private void SwigDirectorMethodvisitFieldsConflict(IntPtr conflict) {
    visitFieldsConflict(new ISyncFieldsConflict(conflict, true));
  }

  /// <summary>
  /// These fields keep references to the delegates handed to native code, so the garbage collector
  /// cannot collect them while this visitor is alive.
  /// </summary>
  private SwigDelegateISyncConflictVisitor_0 swigDelegate0;
  private SwigDelegateISyncConflictVisitor_1 swigDelegate1;

  private static Type[] swigMethodTypes0 = new Type[] { typeof(ISyncNamingConflict) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(ISyncFieldsConflict) };
}

}
