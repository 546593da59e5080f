/*
 * Wraps a native account sync-state notification and exposes the account concerned and whether it
 * is syncing or idle. Dispose() and the finalizer both route to Dispose(bool), which frees the
 * native object only when swigCMemOwn is set.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncAccountStateNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ISyncAccountStateNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncAccountStateNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncAccountStateNotification() {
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
          ZenvoLinPINVOKE.delete_ISyncAccountStateNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.ISyncAccountStateNotification_getAccount(swigCPtr);
    // A zero pointer maps to null; otherwise the IAccount wrapper is created with ownership set to
    // true.
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

  public virtual ISyncAccountStateNotification.AccountSyncState getState() {
    // The native integer is cast directly, so 0 gives kIsSyncing and 1 gives kIsIdle; any other
    // value yields an unnamed enum value rather than an error.
    ISyncAccountStateNotification.AccountSyncState ret = (ISyncAccountStateNotification.AccountSyncState)ZenvoLinPINVOKE.ISyncAccountStateNotification_getState(swigCPtr);
    return ret;
  }

  public enum AccountSyncState {
    kIsSyncing,
    kIsIdle
  }

}

}
