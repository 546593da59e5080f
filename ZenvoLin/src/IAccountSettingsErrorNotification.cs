/*
 * Wraps a native settings-error notification. It adds nothing beyond IAccountErrorNotification
 * except its own delete call when the wrapper owns the native object.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSettingsErrorNotification : IAccountErrorNotification {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the IAccountSettingsErrorNotification_SWIGUpcast result, and this class keeps
  /// cPtr in swigCPtr.
  /// </summary>
  internal IAccountSettingsErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSettingsErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSettingsErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSettingsErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
