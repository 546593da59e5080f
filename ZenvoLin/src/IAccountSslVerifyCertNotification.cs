/*
 * Holds a native SSL verify notification. It reports the verify flag from the native object and
 * returns the account as a new owning IAccount, or null. The native object is deleted at most
 * once, by Dispose or the finalizer, and only if swigCMemOwn was set.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSslVerifyCertNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This is set from cMemoryOwn. Dispose clears it before calling
  /// delete_IAccountSslVerifyCertNotification.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAccountSslVerifyCertNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSslVerifyCertNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountSslVerifyCertNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Finalization is skipped after an explicit Dispose, because the native side has already been
    // handled.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSslVerifyCertNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual bool isSslVerifyCert() {
    bool ret = ZenvoLinPINVOKE.IAccountSslVerifyCertNotification_isSslVerifyCert(swigCPtr);
    return ret;
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSslVerifyCertNotification_getAccount(swigCPtr);
    // Returns a new owning IAccount on each call, or null when the native account pointer is zero.
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
