/*
 * Wraps a native error notification raised when adding locations to an item stream fails. It adds
 * the locations involved to the stream and error message inherited from
 * IItemStreamErrorNotification, and shares that base's ownership flag.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamLocationAddErrorNotification : IItemStreamErrorNotification {
  private HandleRef swigCPtr;

  internal IItemStreamLocationAddErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamLocationAddErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamLocationAddErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the inherited flag before base.Dispose keeps the base from deleting the same native
  /// notification again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamLocationAddErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Returns a new ILocation_List that owns the native list it wraps. Each call creates a separate
  /// wrapper to dispose.
  /// </summary>
  public virtual ILocation_List getLocations() {
    ILocation_List ret = new ILocation_List(ZenvoLinPINVOKE.IItemStreamLocationAddErrorNotification_getLocations(swigCPtr), true);
    return ret;
  }
}

}
