/*
 * Wraps a native metadata error notification and exposes the error list and the related operation.
 * Every getter reads through swigCPtr, so it should run before disposal. Disposal deletes the
 * native side only when swigCMemOwn is set, and then clears the handle so later disposal calls do
 * nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsMetaDataErrorNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemsMetaDataErrorNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsMetaDataErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemsMetaDataErrorNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // The check on the zero handle makes Dispose and the finalizer idempotent.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsMetaDataErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual ItemMetadataError_List getMetaDataErrors() {
    // The error list is wrapped with true as its ownership flag and is never null here.
    ItemMetadataError_List ret = new ItemMetadataError_List(ZenvoLinPINVOKE.IItemsMetaDataErrorNotification_getMetaDataErrors(swigCPtr), true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsMetaDataErrorNotification_getOperation(swigCPtr);
    // A zero pointer becomes null; other values are wrapped with true as the ownership flag.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
