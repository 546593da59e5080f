/*
 * Wraps a native sync token and exposes its string form and equality checks against another token
 * or a SyncString. Each call forwards the handle and then rethrows any exception the native side
 * left pending.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncToken : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ISyncToken(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncToken obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncToken() {
    // The finalizer calls the public Dispose, which deletes the native token only while this
    // wrapper owns it and then zeroes the handle.
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwnBase) {
        swigCMemOwnBase = false;
        ZenvoLinPINVOKE.delete_ISyncToken(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public virtual SyncString getString() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.ISyncToken_getString(swigCPtr), true);
    // The returned SyncString owns its native string. A pending native exception is thrown only
    // after the result wrapper has been built.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isEqual(ISyncToken other) {
    bool ret = ZenvoLinPINVOKE.ISyncToken_isEqual__SWIG_0(swigCPtr, ISyncToken.getCPtr(other));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isEqual(SyncString other) {
    bool ret = ZenvoLinPINVOKE.ISyncToken_isEqual__SWIG_1(swigCPtr, SyncString.getCPtr(other));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
