/*
 * Wraps a native remove-error notification behind a handle and adds one call, reading the account
 * id, to what IAccountErrorNotification offers. The native object is deleted on Dispose only if
 * this wrapper was created as its owner.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountRemoveErrorNotification : IAccountErrorNotification {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base constructor gets the pointer returned by IAccountRemoveErrorNotification_SWIGUpcast,
  /// while swigCPtr keeps cPtr exactly as passed in.
  /// </summary>
  internal IAccountRemoveErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountRemoveErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountRemoveErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Clearing swigCMemOwn before the delete and zeroing the handle afterwards means a repeated
    // Dispose frees nothing a second time.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountRemoveErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual int getAccountId() {
    int ret = ZenvoLinPINVOKE.IAccountRemoveErrorNotification_getAccountId(swigCPtr);
    return ret;
  }

}

}
