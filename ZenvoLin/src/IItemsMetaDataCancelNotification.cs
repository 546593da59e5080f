/*
 * Wraps a native cancel notification for metadata work and returns its items and operation through
 * the held handle. Dispose and the finalizer share one path: under a lock, the native object is
 * deleted only while this wrapper owns it, and then the handle is set to zero.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsMetaDataCancelNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemsMetaDataCancelNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsMetaDataCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemsMetaDataCancelNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means release has already happened, so repeated calls return at once.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsMetaDataCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IItem_List getItems() {
    // The result is always wrapped, even if the native list is empty.
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemsMetaDataCancelNotification_getItems(swigCPtr), true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsMetaDataCancelNotification_getOperation(swigCPtr);
    // A zero pointer from native code gives null instead of a wrapper.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
