namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccountDisplayNameNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// The flag is protected so that derived wrappers can clear it before deleting through their own
  /// pointer.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAccountDisplayNameNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountDisplayNameNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountDisplayNameNotification() {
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
          ZenvoLinPINVOKE.delete_IAccountDisplayNameNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual SyncString getDisplayName() {
    // Every call returns a new owning SyncString, so two calls yield two independent wrappers to
    // dispose.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAccountDisplayNameNotification_getDisplayName(swigCPtr), true);
    return ret;
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountDisplayNameNotification_getAccount(swigCPtr);
    // A zero native pointer yields null instead of a wrapper around an empty handle.
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
