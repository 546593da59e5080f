/*
 * Wraps a native object that holds an offline flag and an inherit state, read and written through
 * ZenvoLinPINVOKE. Getters store the native result before the pending exception check, so a native
 * error throws instead of returning that value. This layer frees its own handle, then base.Dispose
 * frees the upcast one.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanTakeOffline : IPersistent {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanTakeOffline(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanTakeOffline_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    // HandleRef ties the managed wrapper to the pointer, so the wrapper stays alive for the
    // duration of each native call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanTakeOffline obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanTakeOffline() {
    Dispose();
  }

  public override void Dispose() {
    // The lock serialises Dispose between an explicit call and the finalizer thread, so the delete
    // and the handle reset happen once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanTakeOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual bool isOffline() {
    bool ret = ZenvoLinPINVOKE.ICanTakeOffline_isOffline(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setIsOffline(bool offline) {
    ZenvoLinPINVOKE.ICanTakeOffline_setIsOffline(swigCPtr, offline);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool isInherit() {
    bool ret = ZenvoLinPINVOKE.ICanTakeOffline_isInherit(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void inherit() {
    ZenvoLinPINVOKE.ICanTakeOffline_inherit(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
