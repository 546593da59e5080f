/*
 * Base wrapper for native location targets; it submits location add operations, singly or as a
 * list, and returns a cancellable handle for the submitted work.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddTo_ILocation : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanAddTo_ILocation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanAddTo_ILocation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanAddTo_ILocation() {
    Dispose();
  }

  /// <summary>
  /// Holds the lock for the whole release so two threads disposing at once cannot both delete the
  /// native object.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanAddTo_ILocation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Takes LocationAddOperation values rather than AddOperation, so operations built by
  /// ICanAddLocationsTo.canAdd fit here directly.
  /// </summary>
  public virtual ICancellable add(LocationAddOperation_List addOps) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddTo_ILocation_add__SWIG_0(swigCPtr, LocationAddOperation_List.getCPtr(addOps));
    // A zero pointer becomes null; otherwise a new wrapper is created that is marked as owning the
    // pointer.
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ICancellable add(LocationAddOperation addOp) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddTo_ILocation_add__SWIG_1(swigCPtr, LocationAddOperation.getCPtr(addOp));
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
