/*
 * Wraps a native authentication error notification as a kind of account error notification,
 * keeping its own handle next to the upcast handle that the base class receives.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAuthenticationErrorNotification : IAccountErrorNotification {
  private HandleRef swigCPtr;

  internal IAuthenticationErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAuthenticationErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAuthenticationErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clears the inherited ownership flag before the native delete, so base.Dispose sees it as
  /// false; the zeroed handle means later calls only reach the base.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAuthenticationErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
