/*
 * Wraps a native accounts-get notification as an IAccountsNotification. It inherits getAccounts
 * and changes only the delete call.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountsGetNotification : IAccountsNotification {
  private HandleRef swigCPtr;

  internal IAccountsGetNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountsGetNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountsGetNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// An owned wrapper makes one delete, delete_IAccountsGetNotification. Clearing swigCMemOwn first
  /// makes the base Dispose skip its own delete.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountsGetNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
