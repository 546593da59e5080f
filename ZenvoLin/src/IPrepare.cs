/*
 * Wraps a native object whose Prepare call yields an IOperation. The result is wrapped with
 * ownership, so disposing it deletes the native operation. The lifetime of the IPrepare itself
 * follows the same delete-at-most-once Dispose pattern as the other wrappers.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IPrepare : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPrepare(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPrepare obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPrepare() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IPrepare(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IOperation Prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.IPrepare_Prepare(swigCPtr);
    // Returns null when native code gives a zero pointer.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    // The wrapper is created before the pending-exception check, so on an error it is left for its
    // finalizer to release.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
