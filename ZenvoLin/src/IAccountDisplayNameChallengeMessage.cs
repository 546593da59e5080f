namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccountDisplayNameChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;

  internal IAccountDisplayNameChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountDisplayNameChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static new HandleRef getCPtr(IAccountDisplayNameChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountDisplayNameChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IAccountDisplayNameChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountDisplayNameChallengeMessage_getChallenge(swigCPtr);
    // This wrapper is created without ownership, so disposing or finalizing it never calls the
    // challenge's delete function.
    IAccountDisplayNameChallenge ret = (cPtr == IntPtr.Zero) ? null : new IAccountDisplayNameChallenge(cPtr, false);
    return ret;
  }

}

}
