/*
 * Wraps a native challenge message and exposes the display-name challenge it carries. The base
 * IChallengeMessage is given the upcast pointer and ownership flag. This class's Dispose deletes
 * through its own pointer and then defers to the base.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamDisplayNameChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;

  internal IItemStreamDisplayNameChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamDisplayNameChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamDisplayNameChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Setting the inherited flag to false before base.Dispose keeps the native message from being
  /// deleted twice.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamDisplayNameChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Unlike the getStream accessors, the challenge is wrapped with ownership false. Disposing the
  /// returned wrapper only clears its handle and never deletes the native challenge. A zero pointer
  /// yields null.
  /// </summary>
  public virtual IItemStreamDisplayNameChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStreamDisplayNameChallengeMessage_getChallenge(swigCPtr);
    IItemStreamDisplayNameChallenge ret = (cPtr == IntPtr.Zero) ? null : new IItemStreamDisplayNameChallenge(cPtr, false);
    return ret;
  }
}

}
