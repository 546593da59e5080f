/*
 * Managed handle to an item's native metadata, reporting the content types it supports, getting or
 * setting its current one, and linking back to its item. Unlike the other wrappers here it uses
 * the Dispose(bool) pattern: the finalizer calls Dispose(false), while the public Dispose calls
 * Dispose(true) and then suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemMetaData : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected, so subclasses can read or clear ownership of the native object.
  /// </summary>
  protected bool swigCMemOwn;

  internal IItemMetaData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemMetaData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemMetaData() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemMetaData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IContentType_List getSupportedContentTypes() {
    IContentType_List ret = new IContentType_List(ZenvoLinPINVOKE.IItemMetaData_getSupportedContentTypes(swigCPtr), true);
    return ret;
  }

  public virtual IContentType getContentType() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemMetaData_getContentType(swigCPtr);
    IContentType ret = (cPtr == IntPtr.Zero) ? null : new IContentType(cPtr, true);       
    return ret;
  }

  /// <summary>
  /// Unlike the getters in this class, this call checks for a pending native exception and rethrows
  /// it.
  /// </summary>
  public virtual void setContentType(IContentType metaData) {
    ZenvoLinPINVOKE.IItemMetaData_setContentType(swigCPtr, IContentType.getCPtr(metaData));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IItem getItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemMetaData_getItem(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);       
    return ret;
  }

}

}
