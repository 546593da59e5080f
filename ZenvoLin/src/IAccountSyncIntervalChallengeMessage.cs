/*
 * Wraps a native sync-interval challenge message. Its one added call returns the
 * IAccountSyncIntervalChallenge it carries without taking ownership. The message itself is deleted
 * on Dispose only if owned.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSyncIntervalChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;

  /// <summary>
  /// IChallengeMessage gets the IAccountSyncIntervalChallengeMessage_SWIGUpcast result, and
  /// swigCPtr holds cPtr.
  /// </summary>
  internal IAccountSyncIntervalChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSyncIntervalChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSyncIntervalChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSyncIntervalChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IAccountSyncIntervalChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSyncIntervalChallengeMessage_getChallenge(swigCPtr);
    // Built with ownership false, so disposing the returned challenge never calls
    // delete_IAccountSyncIntervalChallenge.
    IAccountSyncIntervalChallenge ret = (cPtr == IntPtr.Zero) ? null : new IAccountSyncIntervalChallenge(cPtr, false);
    return ret;
  }

}

}
