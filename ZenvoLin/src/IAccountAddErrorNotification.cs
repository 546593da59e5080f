/*
 * Wraps a native account-add error notification and adds provider access to the inherited error
 * members. The base class receives the upcast pointer, and this class keeps the derived pointer
 * for its own native calls. Disposal deletes through the derived pointer before the base clears
 * its own handle.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccountAddErrorNotification : IAccountErrorNotification {
  private HandleRef swigCPtr;

  internal IAccountAddErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountAddErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static new HandleRef getCPtr(IAccountAddErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The base Dispose reads this same flag, so clearing it first makes the base skip a
          // second delete of the same object.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountAddErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IProvider getProvider() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountAddErrorNotification_getProvider(swigCPtr);
    // A zero pointer becomes null. Otherwise the new IProvider is created with ownership set, so
    // disposing it is the caller's job.
    IProvider ret = (cPtr == IntPtr.Zero) ? null : new IProvider(cPtr, true);
    return ret;
  }

}

}
