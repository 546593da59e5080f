/*
 * Wraps a native object through a handle, forwards removeItem to native code, and rethrows any
 * exception the native side left pending.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanBeRemoved : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanBeRemoved(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanBeRemoved obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanBeRemoved() {
    Dispose();
  }

  /// <summary>
  /// Runs under a lock on the wrapper, so concurrent Dispose calls cannot both pass the zero check
  /// and delete twice. The handle is zeroed even when not owned, so later calls pass a null
  /// pointer.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanBeRemoved(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void removeItem() {
    ZenvoLinPINVOKE.ICanBeRemoved_removeItem(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
