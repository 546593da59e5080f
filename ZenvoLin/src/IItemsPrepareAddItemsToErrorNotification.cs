/*
 * Wraps a native add-items error notification that extends IItemsNotification and adds access to
 * the error message. It keeps two handles: the base holds the upcast pointer, and this class holds
 * the derived pointer, which it uses for its own native calls and its delete.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsPrepareAddItemsToErrorNotification : IItemsNotification {
  private HandleRef swigCPtr;

  /// <summary>
  /// The pointer passed to the base is converted to the base type first, so base-class calls
  /// receive the pointer form they expect.
  /// </summary>
  internal IItemsPrepareAddItemsToErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsPrepareAddItemsToErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsPrepareAddItemsToErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        // Ownership is cleared here before base.Dispose runs, so the base only zeroes its handle
        // and never deletes the same object a second time.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsPrepareAddItemsToErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual SyncString getErrorMessage() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemsPrepareAddItemsToErrorNotification_getErrorMessage(swigCPtr), true);
    return ret;
  }

}

}
