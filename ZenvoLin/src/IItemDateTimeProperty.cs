/*
 * Managed wrapper for a date-time item property, derived from IItemProperty, with its own handle
 * beside the upcast one held by the base.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemDateTimeProperty : IItemProperty {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IItemDateTimeProperty(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemDateTimeProperty_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemDateTimeProperty obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemDateTimeProperty() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemDateTimeProperty(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The native result is wrapped in an owning SyncString before the pending-exception check, so
  /// when native code flagged an error the exception is thrown and that wrapper is dropped
  /// unreturned.
  /// </summary>
  public override SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemDateTimeProperty_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
