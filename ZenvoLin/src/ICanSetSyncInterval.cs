/*
 * Wraps a native object offering setSyncInterval, which passes only the wrapped handle and no
 * interval value, then rethrows any pending native error. Dispose frees the native object once
 * when owned.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanSetSyncInterval : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanSetSyncInterval(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanSetSyncInterval obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanSetSyncInterval() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock makes testing and clearing the ownership flag one step, whether Dispose comes from
    // user code or the finalizer thread.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanSetSyncInterval(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void setSyncInterval() {
    ZenvoLinPINVOKE.ICanSetSyncInterval_setSyncInterval(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
