/*
 * Wraps a native object through a handle and exposes one query, getLocation. Its result comes back
 * as a new ILocation that owns its native object, or null when the native side returns a zero
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanBeLocation : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanBeLocation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanBeLocation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanBeLocation() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanBeLocation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual ILocation getLocation() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanBeLocation_getLocation(swigCPtr);
    ILocation ret = (cPtr == IntPtr.Zero) ? null : new ILocation(cPtr, true);
    // The wrapper above is built before this check, so when a native exception is pending it is
    // never returned and is left to its finalizer.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
