namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccountDisplayNameCancelNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IAccountDisplayNameCancelNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountDisplayNameCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountDisplayNameCancelNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps an explicit Dispose and the finalizer from overlapping. After the first run
    // the zeroed handle turns later calls into no-ops.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountDisplayNameCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountDisplayNameCancelNotification_getAccount(swigCPtr);
    // Each call returns a fresh owning wrapper, or null when the native pointer is zero.
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
