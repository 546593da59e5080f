/*
 * Disposable managed wrapper around a native object whose open call hands back a new IOperation
 * wrapper, or null for a zero pointer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanOpen : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanOpen(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanOpen obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanOpen() {
    Dispose();
  }

  public virtual void Dispose() {
    // lock(this) serializes Dispose calls on one object; once the handle is zeroed, repeat calls
    // skip the native delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanOpen(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IOperation open() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanOpen_open(swigCPtr);
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    // A pending native exception is thrown here, after the wrapper is built, instead of returning
    // it.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
