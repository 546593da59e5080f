/*
 * Extends the clean-complete notification with an error message read from native code. The derived
 * Dispose deletes its native object and clears the inherited swigCMemOwn before calling
 * base.Dispose, so the base only resets its own handle and issues no second delete.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncCleanErrorNotification : ISyncCleanCompleteNotification {
  private HandleRef swigCPtr;

  internal ISyncCleanErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ISyncCleanErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncCleanErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ISyncCleanErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual SyncString getErrorMessage() {
    // Unlike the pointer getters, there is no zero check: the result is always wrapped as an owned
    // SyncString.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.ISyncCleanErrorNotification_getErrorMessage(swigCPtr), true);
    return ret;
  }

}

}
