/*
 * Wraps a native challenge message, derived from IChallengeMessage, that gives access to the
 * ISyncConflictsChallenge it carries. Dispose frees this layer's native object at most once before
 * chaining to the base.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncConflictsChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;

  internal ISyncConflictsChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ISyncConflictsChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncConflictsChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ISyncConflictsChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual ISyncConflictsChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.ISyncConflictsChallengeMessage_getChallenge(swigCPtr);
    // The challenge is wrapped with ownership false, so its own Dispose only zeroes its handle and
    // issues no delete at this level; a zero pointer gives null.
    ISyncConflictsChallenge ret = (cPtr == IntPtr.Zero) ? null : new ISyncConflictsChallenge(cPtr, false);
    return ret;
  }

}

}
