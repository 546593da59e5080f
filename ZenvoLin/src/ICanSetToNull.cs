/*
 * Wraps a native object whose setValueToNull calls through the wrapped handle and rethrows any
 * pending native error. Dispose releases the native object at most once when owned.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanSetToNull : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanSetToNull(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanSetToNull obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanSetToNull() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanSetToNull(swigCPtr);
        }
        // Zeroing the handle even for an unowned object makes a later Dispose skip this block.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // After an explicit Dispose this stops the finalizer from running Dispose again.
      GC.SuppressFinalize(this);
    }
  }

  public virtual void setValueToNull() {
    ZenvoLinPINVOKE.ICanSetToNull_setValueToNull(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
