/*
 * Wraps a native SSL certificate verification challenge. It reads and writes the verify flag
 * directly on the native object and returns the account as an owning IAccount. Disposing deletes
 * this native challenge when it is owned, then hands off to IChallenge.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSslVerifyCertChallenge : IChallenge {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets IAccountSslVerifyCertChallenge_SWIGUpcast(cPtr), and swigCPtr keeps cPtr.
  /// </summary>
  internal IAccountSslVerifyCertChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSslVerifyCertChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSslVerifyCertChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // Once the handle is zero, the delete is skipped on any later call, but base.Dispose still
      // runs each time.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSslVerifyCertChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual bool isSslVerifyCert() {
    bool ret = ZenvoLinPINVOKE.IAccountSslVerifyCertChallenge_isSslVerifyCert(swigCPtr);
    return ret;
  }

  public virtual void setIsSslVerifyCert(bool enable) {
    // The value goes straight to the native challenge with no local copy, so isSslVerifyCert then
    // reads whatever the native side holds.
    ZenvoLinPINVOKE.IAccountSslVerifyCertChallenge_setIsSslVerifyCert(swigCPtr, enable);
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSslVerifyCertChallenge_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
