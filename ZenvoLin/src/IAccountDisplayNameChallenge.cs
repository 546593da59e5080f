namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccountDisplayNameChallenge : IChallenge {
  private HandleRef swigCPtr;

  internal IAccountDisplayNameChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccountDisplayNameChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static new HandleRef getCPtr(IAccountDisplayNameChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountDisplayNameChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual SyncString getDisplayName() {
    // Each call builds a separate owning SyncString around the returned native value, so every
    // result needs its own disposal.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAccountDisplayNameChallenge_getDisplayName(swigCPtr), true);
    return ret;
  }

  public virtual void setDisplayName(SyncString name) {
    ZenvoLinPINVOKE.IAccountDisplayNameChallenge_setDisplayName(swigCPtr, SyncString.getCPtr(name));
    // An error raised on the native side during the setter is held as pending and is rethrown here
    // as a managed exception.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountDisplayNameChallenge_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
