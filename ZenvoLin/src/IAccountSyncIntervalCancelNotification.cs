/*
 * Wraps a native sync-interval cancel notification. Its only call returns the account as a fresh
 * owning IAccount, or null. The native object is freed once, through Dispose or the finalizer, and
 * only when this wrapper owns it.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSyncIntervalCancelNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This is true only for wrappers that must delete the native notification. Dispose resets it
  /// before the delete.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAccountSyncIntervalCancelNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSyncIntervalCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountSyncIntervalCancelNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle marks the wrapper as already disposed, so nothing more is freed.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSyncIntervalCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSyncIntervalCancelNotification_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
