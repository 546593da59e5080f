/*
 * Wraps a native notification that locations were added to an item stream. It builds on
 * IItemStreamLocationsNotification, which supplies getStream and the protected ownership flag, and
 * adds access to the added locations.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamLocationsAddedNotification : IItemStreamLocationsNotification {
  private HandleRef swigCPtr;

  internal IItemStreamLocationsAddedNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamLocationsAddedNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamLocationsAddedNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Setting the inherited flag to false before calling base.Dispose leaves a single native delete
  /// for this notification.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamLocationsAddedNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Returns a new ILocation_List that owns the native list. It performs no pending-exception
  /// check, unlike the IItemStream calls.
  /// </summary>
  public virtual ILocation_List getAddedLocations() {
    ILocation_List ret = new ILocation_List(ZenvoLinPINVOKE.IItemStreamLocationsAddedNotification_getAddedLocations(swigCPtr), true);
    return ret;
  }
}

}
