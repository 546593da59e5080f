/*
 * Wraps a native sync-interval challenge. It reads and sets the enabled flag on the native object,
 * and returns the interval as an owning IIntField and the account as an owning IAccount, each null
 * for a zero pointer. Disposal deletes this native challenge when it is owned, then calls
 * IChallenge's Dispose.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSyncIntervalChallenge : IChallenge {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives IAccountSyncIntervalChallenge_SWIGUpcast(cPtr), and swigCPtr keeps cPtr.
  /// </summary>
  internal IAccountSyncIntervalChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSyncIntervalChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSyncIntervalChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSyncIntervalChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual bool isEnabled() {
    bool ret = ZenvoLinPINVOKE.IAccountSyncIntervalChallenge_isEnabled(swigCPtr);
    return ret;
  }

  public virtual void setIsEnabled(bool enable) {
    // Writes straight to the native challenge. isEnabled reads the value back from there.
    ZenvoLinPINVOKE.IAccountSyncIntervalChallenge_setIsEnabled(swigCPtr, enable);
  }

  public virtual IIntField getSyncIntervalField() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSyncIntervalChallenge_getSyncIntervalField(swigCPtr);
    // Every call makes a new IIntField that owns its native object, so the caller disposes each
    // one.
    IIntField ret = (cPtr == IntPtr.Zero) ? null : new IIntField(cPtr, true);
    return ret;
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSyncIntervalChallenge_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
