/*
 * Wraps a native cancel notification for view preparation and adds no members beyond
 * IItemViewsNotificationBase. It keeps its own handle to the derived pointer and passes the upcast
 * pointer to the base.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsPrepareViewsCancelNotification : IItemViewsNotificationBase {
  private HandleRef swigCPtr;

  internal IItemsPrepareViewsCancelNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsPrepareViewsCancelNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsPrepareViewsCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Because this step clears the shared ownership flag, base.Dispose afterwards only clears
        // its handle instead of deleting the object again.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsPrepareViewsCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The lock is taken again in base.Dispose on the same thread, which the reentrant monitor
      // allows.
      base.Dispose(disposing);
    }
  }

}

}
