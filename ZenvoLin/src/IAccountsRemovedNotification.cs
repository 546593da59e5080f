/*
 * Holds a native accounts-removed notification and returns the removed account ids as an owning
 * Int_List. The native object is deleted at most once, through Dispose or the finalizer, and only
 * if this wrapper owns it.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountsRemovedNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This is set from cMemoryOwn, and Dispose clears it before calling
  /// delete_IAccountsRemovedNotification.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAccountsRemovedNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountsRemovedNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountsRemovedNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // The handle check makes a second Dispose a no-op.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountsRemovedNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual Int_List getAccountIds() {
    // Always wraps the returned pointer, with no null case. The Int_List owns it and must be
    // disposed by the caller.
    Int_List ret = new Int_List(ZenvoLinPINVOKE.IAccountsRemovedNotification_getAccountIds(swigCPtr), true);
    return ret;
  }

}

}
