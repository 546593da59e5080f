/*
 * Wraps a native object whose one query, getOrigin, returns an IItem or null. The handle and
 * ownership rules match the other wrappers.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHaveOrigin : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHaveOrigin(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHaveOrigin obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHaveOrigin() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHaveOrigin(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A zero pointer gives null. Otherwise each call builds a new owning IItem, which the caller
  /// must dispose, after the pending-exception check passes.
  /// </summary>
  public virtual IItem getOrigin() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHaveOrigin_getOrigin(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
