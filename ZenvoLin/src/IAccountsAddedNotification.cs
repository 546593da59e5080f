/*
 * Wraps a native accounts-added notification as an IAccountsNotification, so getAccounts comes
 * from that base. Only the delete call differs.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountsAddedNotification : IAccountsNotification {
  private HandleRef swigCPtr;

  internal IAccountsAddedNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountsAddedNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountsAddedNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// For an owned wrapper, this Dispose clears swigCMemOwn and calls
  /// delete_IAccountsAddedNotification. The base Dispose then finds the flag false, skips
  /// delete_IAccountsNotification, and only zeroes its own handle, so one delete runs.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountsAddedNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
