/*
 * Wraps a native error notification for metadata preparation and gives the list of metadata errors
 * and the related operation. Each getter calls into native code through the held handle. Dispose,
 * called directly or from the finalizer, deletes the native object under a lock when it is owned,
 * then zeroes the handle so the release happens once.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsPrepareMetaDataErrorNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemsPrepareMetaDataErrorNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsPrepareMetaDataErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemsPrepareMetaDataErrorNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the wrapper was already released, so the release is skipped.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsPrepareMetaDataErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual ItemMetadataError_List getMetaDataErrors() {
    // The error list is always wrapped, with true as its ownership flag.
    ItemMetadataError_List ret = new ItemMetadataError_List(ZenvoLinPINVOKE.IItemsPrepareMetaDataErrorNotification_getMetaDataErrors(swigCPtr), true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsPrepareMetaDataErrorNotification_getOperation(swigCPtr);
    // A native zero pointer is returned as null, not as a wrapper.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
