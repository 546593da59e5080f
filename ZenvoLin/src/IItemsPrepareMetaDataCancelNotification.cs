/*
 * Wraps a native cancel notification for metadata preparation and returns its items and operation
 * through the held handle. The finalizer and Dispose both go through Dispose(bool). The lock
 * around the check-and-clear keeps two threads from both deleting the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsPrepareMetaDataCancelNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemsPrepareMetaDataCancelNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsPrepareMetaDataCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemsPrepareMetaDataCancelNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Once the handle is zero, this block is skipped, so disposing twice has no effect.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsPrepareMetaDataCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IItem_List getItems() {
    // There is no null check, and the list is wrapped with true as its ownership flag.
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemsPrepareMetaDataCancelNotification_getItems(swigCPtr), true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsPrepareMetaDataCancelNotification_getOperation(swigCPtr);
    // A zero pointer maps to null, so callers must handle a missing operation.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
