namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccountErrorNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IAccountErrorNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountErrorNotification() {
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
          ZenvoLinPINVOKE.delete_IAccountErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual string toString() {
    // The native result is marshaled straight into a managed string, with no wrapper to dispose.
    string ret = ZenvoLinPINVOKE.IAccountErrorNotification_toString(swigCPtr);
    return ret;
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountErrorNotification_getAccount(swigCPtr);
    // Null comes back for a zero pointer. Otherwise the caller receives an owning IAccount.
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

  public virtual SyncString getErrorMessage() {
    // Each call wraps the native message in a new owning SyncString.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAccountErrorNotification_getErrorMessage(swigCPtr), true);
    return ret;
  }

}

}
