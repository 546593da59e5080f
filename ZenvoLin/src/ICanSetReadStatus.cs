/*
 * Reads and writes a read flag held by a native object; getIsRead and setIsRead each go through
 * the wrapped handle and rethrow any pending native error. Dispose deletes the native object only
 * when owned, and the finalizer also calls it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanSetReadStatus : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanSetReadStatus(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanSetReadStatus obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanSetReadStatus() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanSetReadStatus(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual bool getIsRead() {
    // The result waits in ret until the pending check passes, so a failed call throws instead of
    // returning a value.
    bool ret = ZenvoLinPINVOKE.ICanSetReadStatus_getIsRead(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setIsRead(bool a_isRead) {
    ZenvoLinPINVOKE.ICanSetReadStatus_setIsRead(swigCPtr, a_isRead);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
