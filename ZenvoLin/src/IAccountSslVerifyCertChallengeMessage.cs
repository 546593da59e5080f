/*
 * Wraps a native SSL verify challenge message. Its one added call returns the carried
 * IAccountSslVerifyCertChallenge as a non-owning wrapper. The message itself is deleted on Dispose
 * only when owned.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSslVerifyCertChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;

  /// <summary>
  /// IChallengeMessage gets the IAccountSslVerifyCertChallengeMessage_SWIGUpcast result, and
  /// swigCPtr stores cPtr.
  /// </summary>
  internal IAccountSslVerifyCertChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSslVerifyCertChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSslVerifyCertChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSslVerifyCertChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IAccountSslVerifyCertChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSslVerifyCertChallengeMessage_getChallenge(swigCPtr);
    // Ownership false means disposing the returned challenge frees nothing native. A zero pointer
    // yields null.
    IAccountSslVerifyCertChallenge ret = (cPtr == IntPtr.Zero) ? null : new IAccountSslVerifyCertChallenge(cPtr, false);
    return ret;
  }

}

}
