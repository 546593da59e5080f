/*
 * Managed wrapper for an integer item property, such as the file-size descriptor, derived from
 * IItemProperty with its own native handle alongside the base's upcast handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemIntegerProperty : IItemProperty {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IItemIntegerProperty(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemIntegerProperty_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemIntegerProperty obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemIntegerProperty() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemIntegerProperty(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Overrides the base display name by asking native code for this integer property's name; a
  /// pending native exception is thrown only after the returned string has been wrapped.
  /// </summary>
  public override SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemIntegerProperty_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
