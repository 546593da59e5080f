/*
 * Wraps a native upload-error notification, the kind handed to
 * ISyncObserver.handleSyncUploadErrorNotification. It reads the notification's item, error message
 * and operation through native calls on one handle, and deletes the native object on Dispose only
 * if it owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncUploadErrorNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ISyncUploadErrorNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncUploadErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncUploadErrorNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ZenvoLinPINVOKE.delete_ISyncUploadErrorNotification(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
  }

  public virtual IItem getItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.ISyncUploadErrorNotification_getItem(swigCPtr);
    // A zero pointer becomes null. Otherwise the caller gets an owning IItem, and disposing that
    // IItem deletes the native item.
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    return ret;
  }

  public virtual SyncString getErrorMessage() {
    // The message is wrapped with ownership, so the SyncString deletes its native string when
    // disposed or finalized.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.ISyncUploadErrorNotification_getErrorMessage(swigCPtr), true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.ISyncUploadErrorNotification_getOperation(swigCPtr);
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
