/*
 * Wraps a native operation object returned by the check-out, check-in and metadata calls, and lets
 * the caller stop it with cancel. cancel rethrows any pending native exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICancellable : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Every ICancellable built in these files is given true, so Dispose deletes its native object.
  /// </summary>
  private bool swigCMemOwnBase;

  internal ICancellable(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICancellable obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICancellable() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICancellable(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void cancel() {
    ZenvoLinPINVOKE.ICancellable_cancel(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
