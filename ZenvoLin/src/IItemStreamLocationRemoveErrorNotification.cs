/*
 * Wraps a native error notification raised when removing locations from an item stream fails. It
 * adds the ids of the locations involved to the stream and error message inherited from
 * IItemStreamErrorNotification, and shares that base's ownership flag.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamLocationRemoveErrorNotification : IItemStreamErrorNotification {
  private HandleRef swigCPtr;

  internal IItemStreamLocationRemoveErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamLocationRemoveErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamLocationRemoveErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The derived delete runs first and clears the shared flag, so base.Dispose only resets its
  /// handle.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamLocationRemoveErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Returns a new owning Int_List of location ids. Repeated calls give independent wrappers, each
  /// of which must be disposed.
  /// </summary>
  public virtual Int_List getLocationIds() {
    Int_List ret = new Int_List(ZenvoLinPINVOKE.IItemStreamLocationRemoveErrorNotification_getLocationIds(swigCPtr), true);
    return ret;
  }
}

}
