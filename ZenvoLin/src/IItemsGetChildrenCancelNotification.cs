/*
 * Wraps a native cancel notification in a managed class that keeps its own native pointer. Dispose
 * frees the native object only while this wrapper owns it, then zeroes the handle. getOperation
 * returns the related operation or null.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsGetChildrenCancelNotification : IItemsNotification {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class gets the pointer converted to the base type, while this class keeps the
  /// original pointer for its own native calls.
  /// </summary>
  internal IItemsGetChildrenCancelNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsGetChildrenCancelNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsGetChildrenCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so a later Dispose cannot free the object
          // twice.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsGetChildrenCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsGetChildrenCancelNotification_getOperation(swigCPtr);
    // The new wrapper owns the native operation, so disposing it frees that operation.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
