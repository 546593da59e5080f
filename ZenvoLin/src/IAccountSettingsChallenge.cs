/*
 * Presents a native account-settings challenge to C#. Each getter asks the native side for a
 * pointer and wraps it in a new IContentType, IAccount or IProvider that owns that object, or
 * returns null when the pointer is zero. Disposal deletes the native challenge only when this
 * wrapper owns it, then passes on to IChallenge's Dispose.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSettingsChallenge : IChallenge {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base gets the pointer from IAccountSettingsChallenge_SWIGUpcast, and swigCPtr keeps the
  /// original cPtr.
  /// </summary>
  internal IAccountSettingsChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountSettingsChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSettingsChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      // swigCMemOwn is inherited. It is cleared before the delete and the handle is zeroed after
      // it, so a second Dispose finds nothing left to free.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountSettingsChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual IContentType getProviderContentType() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSettingsChallenge_getProviderContentType(swigCPtr);
    // Each call builds a fresh owning wrapper, so the caller must dispose every one it receives.
    IContentType ret = (cPtr == IntPtr.Zero) ? null : new IContentType(cPtr, true);
    return ret;
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSettingsChallenge_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

  public virtual IProvider getProvider() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSettingsChallenge_getProvider(swigCPtr);
    IProvider ret = (cPtr == IntPtr.Zero) ? null : new IProvider(cPtr, true);
    return ret;
  }

}

}
