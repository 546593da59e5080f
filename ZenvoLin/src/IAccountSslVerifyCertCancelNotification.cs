/*
 * Wraps a native cancel notification for SSL certificate verification. Its only call returns the
 * related account as a new owning IAccount, or null. The native object is deleted once, by Dispose
 * or the finalizer, and only if this wrapper owns it.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSslVerifyCertCancelNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This flag tells Dispose whether the native notification belongs to this wrapper. It starts as
  /// the constructor's cMemoryOwn value.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAccountSslVerifyCertCancelNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSslVerifyCertCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountSslVerifyCertCancelNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The finalizer is suppressed because the native cleanup has already run.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serialises Dispose calls on this object, and the handle check turns every later
    // call into a no-op.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSslVerifyCertCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSslVerifyCertCancelNotification_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
