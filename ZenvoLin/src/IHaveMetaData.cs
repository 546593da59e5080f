/*
 * Wraps a native object whose one query, getMetaData, returns an IOperation or null. Dispose
 * deletes the native object only when this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHaveMetaData : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHaveMetaData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHaveMetaData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHaveMetaData() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHaveMetaData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A zero native pointer becomes null. Otherwise a new IOperation owns the result, and a pending
  /// native exception is thrown before that result is returned.
  /// </summary>
  public virtual IOperation getMetaData() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHaveMetaData_getMetaData(swigCPtr);
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
