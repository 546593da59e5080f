/*
 * Wraps a native object with two queries: getOwnerItem returns an IItem and getPredefinedViews
 * returns an IOperation. Each result is null when the native pointer is zero. Dispose deletes the
 * native object only when this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHavePredefinedViews : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHavePredefinedViews(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHavePredefinedViews obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHavePredefinedViews() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHavePredefinedViews(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Every returned IItem is a new wrapper that owns its native pointer. Two calls therefore give
  /// two wrappers, and each must be disposed.
  /// </summary>
  public virtual IItem getOwnerItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHavePredefinedViews_getOwnerItem(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Follows the same null-or-owning rule as getOwnerItem, with the pending-exception check made
  /// before the result is returned.
  /// </summary>
  public virtual IOperation getPredefinedViews() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHavePredefinedViews_getPredefinedViews(swigCPtr);
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
