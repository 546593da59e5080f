/*
 * Wraps a native challenge message layered over IChallengeMessage and exposes the settings
 * challenge it carries. Observer callbacks create this wrapper with the ownership flag false, and
 * getChallenge also passes false for the IAppSettingsChallenge it returns.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAppSettingsChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;
  internal static HandleRef getCPtr(IAppSettingsChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  /// <summary>
  /// Passes false for ownership, unlike getContentType on the challenge, which passes true; a zero
  /// pointer yields null.
  /// </summary>
  public virtual IAppSettingsChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAppSettingsChallengeMessage_getChallenge(swigCPtr);
    IAppSettingsChallenge ret = (cPtr == IntPtr.Zero) ? null : new IAppSettingsChallenge(cPtr, false);
    return ret;
  }

  internal IAppSettingsChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAppSettingsChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAppSettingsChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
