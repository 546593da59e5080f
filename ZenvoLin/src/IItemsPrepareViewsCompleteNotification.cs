/*
 * Wraps a native notification that preparing item views has completed. It adds no members beyond
 * IItemViewsNotificationBase, which receives the upcast pointer and ownership flag.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemsPrepareViewsCompleteNotification : IItemViewsNotificationBase {
  private HandleRef swigCPtr;

  internal IItemsPrepareViewsCompleteNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsPrepareViewsCompleteNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsPrepareViewsCompleteNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clears the inherited flag after deleting, so the base's disposal does not delete the same
  /// native notification again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsPrepareViewsCompleteNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
