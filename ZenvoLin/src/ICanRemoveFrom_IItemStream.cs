/*
 * Wraps a native object from which item streams are removed in two stages. canRemove turns a
 * stream, an integer handle, or a list of either into removal operations. remove submits them and
 * returns an ICancellable, or null when the native side returns a zero pointer. After each native
 * call, any pending native exception is rethrown. Dispose deletes the native object only when it
 * is owned, and the finalizer goes through Dispose too.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanRemoveFrom_IItemStream : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanRemoveFrom_IItemStream(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // HandleRef ties the pointer to this wrapper, so the wrapper stays reachable for the duration
    // of each native call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanRemoveFrom_IItemStream obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanRemoveFrom_IItemStream() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking on this serializes concurrent Dispose calls on the same wrapper.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanRemoveFrom_IItemStream(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IntHandleRemovalOperation canRemove(IItemStream toRemove) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanRemoveFrom_IItemStream_canRemove__SWIG_0(swigCPtr, IItemStream.getCPtr(toRemove));
    // A zero result becomes null. Otherwise the operation wrapper owns its native pointer.
    IntHandleRemovalOperation ret = (cPtr == IntPtr.Zero) ? null : new IntHandleRemovalOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IntHandleRemovalOperation canRemove(int handle) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanRemoveFrom_IItemStream_canRemove__SWIG_1(swigCPtr, handle);
    IntHandleRemovalOperation ret = (cPtr == IntPtr.Zero) ? null : new IntHandleRemovalOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public IntHandleRemovalOperation_List canRemove(IItemStream_List toRemove) {
    IntHandleRemovalOperation_List ret = new IntHandleRemovalOperation_List(ZenvoLinPINVOKE.ICanRemoveFrom_IItemStream_canRemove__SWIG_2(swigCPtr, IItemStream_List.getCPtr(toRemove)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Sends the list's pointer to native, or a zero pointer for a null list. The result is wrapped
  /// without a null check.
  /// </summary>
  public IntHandleRemovalOperation_List canRemove(Int_List toRemove) {
    IntHandleRemovalOperation_List ret = new IntHandleRemovalOperation_List(ZenvoLinPINVOKE.ICanRemoveFrom_IItemStream_canRemove__SWIG_3(swigCPtr, Int_List.getCPtr(toRemove)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ICancellable remove(IntHandleRemovalOperation_List removeOps) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanRemoveFrom_IItemStream_remove__SWIG_0(swigCPtr, IntHandleRemovalOperation_List.getCPtr(removeOps));
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Non-virtual variant of remove for a single operation. Like the list form, it yields null for a
  /// zero pointer.
  /// </summary>
  public ICancellable remove(IntHandleRemovalOperation removeOp) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanRemoveFrom_IItemStream_remove__SWIG_1(swigCPtr, IntHandleRemovalOperation.getCPtr(removeOp));
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
