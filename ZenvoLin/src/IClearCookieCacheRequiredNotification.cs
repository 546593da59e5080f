/*
 * Wraps a native notification that carries a URL, and it stands alone rather than deriving from
 * IPersistent. It uses the two-step Dispose pattern: the public Dispose and the finalizer both
 * reach Dispose(bool). That method deletes the native object once if it is owned and then zeroes
 * the handle.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IClearCookieCacheRequiredNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IClearCookieCacheRequiredNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IClearCookieCacheRequiredNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IClearCookieCacheRequiredNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IClearCookieCacheRequiredNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual SyncString getUrl() {
    // The pointer is wrapped directly with ownership true, so a zero pointer still yields a
    // SyncString rather than null.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IClearCookieCacheRequiredNotification_getUrl(swigCPtr), true);
    return ret;
  }

}

}
