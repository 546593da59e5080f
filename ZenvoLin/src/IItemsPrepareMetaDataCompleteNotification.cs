/*
 * Wraps a native completion notification for metadata preparation, giving the finished items and
 * the related operation. Getters read through swigCPtr and need a live handle. Disposal deletes
 * the native object only when this wrapper owns it, and it always zeroes the handle, so later
 * calls pass a zero handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsPrepareMetaDataCompleteNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemsPrepareMetaDataCompleteNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsPrepareMetaDataCompleteNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemsPrepareMetaDataCompleteNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Dropping ownership before the native delete ensures the delete happens at most once.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsPrepareMetaDataCompleteNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IItem_List getItems() {
    // The returned list is wrapped with no null check and with true as its ownership flag.
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemsPrepareMetaDataCompleteNotification_getItems(swigCPtr), true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsPrepareMetaDataCompleteNotification_getOperation(swigCPtr);
    // A zero pointer gives null; otherwise the result is wrapped with true as its ownership flag.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
