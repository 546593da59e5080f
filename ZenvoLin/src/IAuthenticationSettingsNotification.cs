/*
 * Wraps a native notification that reports an account and its authentication content type. If this
 * wrapper owns the native object, it deletes that object on Dispose or in the finalizer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAuthenticationSettingsNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IAuthenticationSettingsNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAuthenticationSettingsNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAuthenticationSettingsNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Runs under a lock; the flag is cleared before the delete and the handle zeroed after it, so
  /// only the first call, from Dispose or the finalizer, deletes the native object.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAuthenticationSettingsNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns null for a zero pointer; otherwise each call creates a new wrapper that owns the
  /// returned native object.
  /// </summary>
  public virtual IAuthContentType getAuthType() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAuthenticationSettingsNotification_getAuthType(swigCPtr);
    IAuthContentType ret = (cPtr == IntPtr.Zero) ? null : new IAuthContentType(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Same as getAuthType: null for a zero pointer, else a fresh owning account wrapper.
  /// </summary>
  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAuthenticationSettingsNotification_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
