/*
 * Base wrapper for account-list notifications. It holds the native pointer and ownership flag,
 * frees the native object once through Dispose or the finalizer, and returns the notified accounts
 * as an IAccount_List. IAccountsAddedNotification and IAccountsGetNotification build on it.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountsNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This flag is protected so that subclasses can clear it before their own delete, which stops
  /// this class's Dispose from deleting the same object again.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAccountsNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountsNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountsNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAccountsNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IAccount_List getAccounts() {
    // There is no zero-pointer check here: a list wrapper that owns the result is always returned,
    // and the caller disposes it.
    IAccount_List ret = new IAccount_List(ZenvoLinPINVOKE.IAccountsNotification_getAccounts(swigCPtr), true);
    return ret;
  }

}

}
