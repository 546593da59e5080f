/*
 * Wraps a native operation and exposes its id and its cancellable object. The constructor records
 * whether this wrapper must delete the native object, and Dispose, also reached from the
 * finalizer, deletes it at most once.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IOperation : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IOperation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IOperation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IOperation() {
    Dispose();
  }

  /// <summary>
  /// The lock, together with clearing the flag and the handle, means repeated Dispose calls free
  /// the native object at most once.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IOperation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual int getId() {
    int ret = ZenvoLinPINVOKE.IOperation_getId(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ICancellable getCancellable() {
    IntPtr cPtr = ZenvoLinPINVOKE.IOperation_getCancellable(swigCPtr);
    // A zero pointer from native code becomes null; any other pointer is wrapped as an owning
    // ICancellable.
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
