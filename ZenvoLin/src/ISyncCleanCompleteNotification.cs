/*
 * Wraps a native clean-complete notification that reports an account and an item, each returned as
 * a new managed wrapper. Lifetime follows the dispose pattern with a protected swigCMemOwn flag,
 * which ISyncCleanErrorNotification inherits and clears in its own Dispose before chaining here.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncCleanCompleteNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ISyncCleanCompleteNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncCleanCompleteNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncCleanCompleteNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock and the zeroing of swigCPtr make repeat calls harmless: whether from Dispose() or the
  /// finalizer, a second call sees a zero handle and does nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ISyncCleanCompleteNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.ISyncCleanCompleteNotification_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

  public virtual IItem getItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.ISyncCleanCompleteNotification_getItem(swigCPtr);
    // A zero pointer gives null; otherwise the IItem wrapper is created as owner of the returned
    // pointer.
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    return ret;
  }

}

}
