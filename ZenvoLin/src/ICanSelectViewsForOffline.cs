/*
 * Wraps a native object for choosing which views are kept offline and forwards three void calls to
 * it through ZenvoLinPINVOKE. The constructor gives the IPersistent base an upcast pointer while
 * this class keeps the raw one, so each layer holds its own handle. After every native call a
 * pending native exception is rethrown as a managed one. Dispose frees this layer's handle before
 * calling base.Dispose.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanSelectViewsForOffline : IPersistent {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanSelectViewsForOffline(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanSelectViewsForOffline_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanSelectViewsForOffline obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanSelectViewsForOffline() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes. Clearing the flag first and zeroing the handle below
        // make a second Dispose a no-op.
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanSelectViewsForOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void getSelectableViews() {
    ZenvoLinPINVOKE.ICanSelectViewsForOffline_getSelectableViews(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setViewsForOffline() {
    ZenvoLinPINVOKE.ICanSelectViewsForOffline_setViewsForOffline(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void getViewsForOffline() {
    ZenvoLinPINVOKE.ICanSelectViewsForOffline_getViewsForOffline(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
