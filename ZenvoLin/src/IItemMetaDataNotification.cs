/*
 * Wraps a native metadata notification in a HandleRef and returns its content type, item and
 * operation as new managed wrappers. Each getter passes swigCPtr to ZenvoLinPINVOKE and wraps the
 * pointer that comes back. Cleanup runs through Dispose(bool), which is reached from Dispose or
 * from the finalizer. It deletes the native object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class IItemMetaDataNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemMetaDataNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemMetaDataNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemMetaDataNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Resetting swigCPtr to a zero handle makes repeated calls skip the native delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemMetaDataNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IContentType getContentType() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemMetaDataNotification_getContentType(swigCPtr);
    // A zero pointer becomes null; otherwise the new wrapper owns the native object and deletes it
    // when disposed.
    IContentType ret = (cPtr == IntPtr.Zero) ? null : new IContentType(cPtr, true);
    return ret;
  }

  public virtual IItem getItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemMetaDataNotification_getItem(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemMetaDataNotification_getOperation(swigCPtr);
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }
}

}
