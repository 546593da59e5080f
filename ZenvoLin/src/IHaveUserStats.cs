/*
 * Wraps a native user-stats object and returns its username and email address as SyncString
 * values. Whether the instance owns or borrows the native object is fixed at construction. Dispose
 * runs either directly or from the finalizer, deletes the object only when it is owned, and then
 * clears the handle, so later calls pass a zero pointer.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IHaveUserStats : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHaveUserStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHaveUserStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHaveUserStats() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHaveUserStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual SyncString getUsername() {
    // The new SyncString takes ownership of the returned native string. Any native error recorded
    // during the call is rethrown as a managed exception after the wrapper is built.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveUserStats_getUsername(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getEmailAddress() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveUserStats_getEmailAddress(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
