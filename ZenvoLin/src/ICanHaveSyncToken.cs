/*
 * Wraps a native object pointer in a disposable managed class and offers one native query that
 * returns the object's sync token as a new ISyncToken wrapper.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanHaveSyncToken : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanHaveSyncToken(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanHaveSyncToken obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanHaveSyncToken() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // Clearing the ownership flag before the native delete means a later Dispose or
          // finalizer run never deletes the same pointer twice.
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanHaveSyncToken(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual ISyncToken getSyncToken() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanHaveSyncToken_getSyncToken(swigCPtr);
    // A zero pointer becomes null; otherwise the ISyncToken is built with true for cMemoryOwn.
    ISyncToken ret = (cPtr == IntPtr.Zero) ? null : new ISyncToken(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
