/*
 * Wraps a native notification that items were removed, adding the ids of the removed children to
 * IItemsNotification. The base receives the upcast pointer and ownership flag.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemsRemovedNotification : IItemsNotification {
  private HandleRef swigCPtr;

  internal IItemsRemovedNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsRemovedNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsRemovedNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the inherited flag before base.Dispose keeps the native notification from being
  /// deleted twice.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsRemovedNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Returns a new Int_List that owns the native id list. Each call yields a separate wrapper to
  /// dispose.
  /// </summary>
  public virtual Int_List getRemovedChildIds() {
    Int_List ret = new Int_List(ZenvoLinPINVOKE.IItemsRemovedNotification_getRemovedChildIds(swigCPtr), true);
    return ret;
  }
}

}
