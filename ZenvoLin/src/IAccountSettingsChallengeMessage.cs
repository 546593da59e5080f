/*
 * Wraps a native account-settings challenge message. Its one added call hands back the
 * IAccountSettingsChallenge the message carries. The message's own native object is freed on
 * Dispose only when this wrapper owns it.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSettingsChallengeMessage : IChallengeMessage {
  private HandleRef swigCPtr;

  /// <summary>
  /// IChallengeMessage gets the pointer from IAccountSettingsChallengeMessage_SWIGUpcast, and
  /// swigCPtr holds cPtr unchanged.
  /// </summary>
  internal IAccountSettingsChallengeMessage(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSettingsChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSettingsChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSettingsChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IAccountSettingsChallenge getChallenge() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSettingsChallengeMessage_getChallenge(swigCPtr);
    // The challenge wrapper is built with ownership false, so disposing it deletes nothing native,
    // unlike the owning wrappers that IAccountSettingsChallenge's own getters return.
    IAccountSettingsChallenge ret = (cPtr == IntPtr.Zero) ? null : new IAccountSettingsChallenge(cPtr, false);
    return ret;
  }

}

}
