/*
 * Wraps a native notification that preparing item views failed, adding an error message to
 * IItemViewsNotificationBase. The base receives the upcast pointer and ownership flag.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemsPrepareViewsErrorNotification : IItemViewsNotificationBase {
  private HandleRef swigCPtr;

  internal IItemsPrepareViewsErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsPrepareViewsErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsPrepareViewsErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The derived delete runs under the lock and clears the shared flag. base.Dispose then finds
  /// nothing left to delete.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsPrepareViewsErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Returns a new owning SyncString on each call, without checking for a pending native error.
  /// </summary>
  public virtual SyncString getErrorMessage() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemsPrepareViewsErrorNotification_getErrorMessage(swigCPtr), true);
    return ret;
  }
}

}
