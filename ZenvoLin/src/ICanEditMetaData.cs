/*
 * Wraps a native object through a handle and starts a metadata edit through setMetaData.
 * setMetaData returns an owning ICancellable, or null for a zero pointer, and rethrows any pending
 * native exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanEditMetaData : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set from the constructor's cMemoryOwn. When false, Dispose only zeroes the handle and leaves
  /// the native object alive.
  /// </summary>
  private bool swigCMemOwnBase;

  internal ICanEditMetaData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanEditMetaData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanEditMetaData() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanEditMetaData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual ICancellable setMetaData() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanEditMetaData_setMetaData(swigCPtr);
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
