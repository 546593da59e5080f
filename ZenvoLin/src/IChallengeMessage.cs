namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IChallengeMessage : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IChallengeMessage(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IChallengeMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IChallengeMessage() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IChallengeMessage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual SyncString getDescription() {
    // Each call returns a new owning SyncString around the native description, which the caller
    // disposes.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IChallengeMessage_getDescription(swigCPtr), true);
    return ret;
  }

}

}
