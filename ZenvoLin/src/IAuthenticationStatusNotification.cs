/*
 * Wraps a native notification that reports an account and whether it is authenticated, with the
 * same owned-handle disposal as the other notification wrappers.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAuthenticationStatusNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IAuthenticationStatusNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAuthenticationStatusNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAuthenticationStatusNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock, the flag cleared before the delete and the zeroed handle make a repeat call or a
  /// later finalizer run do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAuthenticationStatusNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns null for a zero native pointer; otherwise a fresh wrapper on each call that owns the
  /// native account object.
  /// </summary>
  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAuthenticationStatusNotification_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

  public virtual bool isAuthenticated() {
    bool ret = ZenvoLinPINVOKE.IAuthenticationStatusNotification_isAuthenticated(swigCPtr);
    return ret;
  }

}

}
