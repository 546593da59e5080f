/*
 * Wraps a native sync conflict and lets callers ask whether its current resolution is valid. It
 * uses a single public virtual Dispose, also called by the finalizer, with a private ownership
 * flag that subclasses cannot reach.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncConflict : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ISyncConflict(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncConflict obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncConflict() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ISyncConflict(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Finalization is suppressed on every call, including when the handle is already zero.
      GC.SuppressFinalize(this);
    }
  }

  public virtual ValidationPair isValidResolution() {
    ValidationPair ret = new ValidationPair(ZenvoLinPINVOKE.ISyncConflict_isValidResolution(swigCPtr), true);
    // Native errors are stored as pending and rethrown here, after the ValidationPair result has
    // already been wrapped.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
