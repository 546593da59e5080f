/*
 * Wraps a native item-views notification behind a pointer handle and reads its operation and item
 * through native calls. Each getter passes swigCPtr, so it only reaches the native object until
 * Dispose or the finalizer clears that handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemViewsNotificationBase : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, this wrapper deletes the native object on disposal; when false, it only drops its
  /// handle.
  /// </summary>
  protected bool swigCMemOwn;

  internal IItemViewsNotificationBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemViewsNotificationBase obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemViewsNotificationBase() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle marks the wrapper as already released, so a second Dispose, or the finalizer
      // after it, does nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the native delete, so the object is deleted at most once
          // even if this runs again.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemViewsNotificationBase(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemViewsNotificationBase_getOperation(swigCPtr);
    // A zero pointer becomes null; otherwise the pointer is wrapped with true as the new wrapper's
    // ownership flag.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

  public virtual IItem getItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemViewsNotificationBase_getItem(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    return ret;
  }

}

}
