/*
 * Base wrapper for native item stream targets; it accepts add operations singly or as a list and
 * hands back a cancellable handle, or null when the native side returns none.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddTo_IItemStream : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanAddTo_IItemStream(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Used when passing this wrapper into native calls; a null wrapper becomes a zero handle instead
  /// of throwing.
  /// </summary>
  internal static HandleRef getCPtr(ICanAddTo_IItemStream obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, so an undisposed wrapper still releases an owned native object
  /// when collected.
  /// </summary>
  ~ICanAddTo_IItemStream() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanAddTo_IItemStream(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual ICancellable add(AddOperation_List addOps) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddTo_IItemStream_add__SWIG_0(swigCPtr, AddOperation_List.getCPtr(addOps));
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The single overload takes the AddOperation produced by canAdd; an operation already disposed
  /// passes a zero handle.
  /// </summary>
  public virtual ICancellable add(AddOperation addOp) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddTo_IItemStream_add__SWIG_1(swigCPtr, AddOperation.getCPtr(addOp));
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
