/*
 * Wraps a native object with one call that sets whether metadata is taken offline, and checks for
 * a pending native exception after that call.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanTakeMetadataOffline : IPersistent {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanTakeMetadataOffline(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanTakeMetadataOffline_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanTakeMetadataOffline obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, which suppresses further finalization and chains to
  /// base.Dispose, so the handles at both layers are released even without an explicit Dispose.
  /// </summary>
  ~ICanTakeMetadataOffline() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanTakeMetadataOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void setTakeMetadataOffline(bool offline) {
    ZenvoLinPINVOKE.ICanTakeMetadataOffline_setTakeMetadataOffline(swigCPtr, offline);
    // An error raised in native code surfaces here as the exception retrieved from the pending
    // slot.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
