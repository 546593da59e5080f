/*
 * Wraps a native provider that extends IPersistent. It exposes two IMetaLink values, for url and
 * image, and three SyncString texts, for display name, description and type. As in INumberRWField,
 * the constructor passes the upcast pointer to the base with ownership true and keeps the derived
 * pointer under its own flag. Dispose frees the derived part and then calls base.Dispose inside
 * the same lock. Each getter forwards to one native call and rethrows any pending native
 * exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IProvider : IPersistent {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IProvider(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IProvider_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IProvider obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IProvider() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IProvider(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // SuppressFinalize runs whether or not a handle remained; base.Dispose then releases the
      // IPersistent part.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual IMetaLink getUrl() {
    IntPtr cPtr = ZenvoLinPINVOKE.IProvider_getUrl(swigCPtr);
    // The IMetaLink getters return null for a zero pointer.
    IMetaLink ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IMetaLink getImage() {
    IntPtr cPtr = ZenvoLinPINVOKE.IProvider_getImage(swigCPtr);
    IMetaLink ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getDisplayName() {
    // Unlike the IMetaLink getters, the SyncString result is wrapped without a zero-pointer check,
    // so these three getters never return null.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IProvider_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getDescription() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IProvider_getDescription(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IProvider_getType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
