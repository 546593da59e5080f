/*
 * Wraps a native challenge message derived from IChallengeMessage and returns the naming-conflict
 * challenge it carries.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class IItemNamingConflictChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;

  internal IItemNamingConflictChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemNamingConflictChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemNamingConflictChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Setting swigCMemOwn false before base.Dispose leaves the shared ownership flag cleared for the
  /// base cleanup.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemNamingConflictChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IItemNamingConflictChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemNamingConflictChallengeMessage_getChallenge(swigCPtr);
    // Unlike the other getters, this one wraps the challenge with cMemoryOwn false. Disposing the
    // returned wrapper clears its handle without calling delete_IItemNamingConflictChallenge.
    IItemNamingConflictChallenge ret = (cPtr == IntPtr.Zero) ? null : new IItemNamingConflictChallenge(cPtr, false);
    return ret;
  }

}

}
