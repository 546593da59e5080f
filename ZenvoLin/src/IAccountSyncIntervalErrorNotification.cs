/*
 * Wraps a native sync-interval error notification. It adds nothing to IAccountErrorNotification
 * beyond deleting its own native object when owned.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSyncIntervalErrorNotification : IAccountErrorNotification {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets IAccountSyncIntervalErrorNotification_SWIGUpcast(cPtr), and this class keeps the
  /// original cPtr.
  /// </summary>
  internal IAccountSyncIntervalErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSyncIntervalErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSyncIntervalErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSyncIntervalErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
