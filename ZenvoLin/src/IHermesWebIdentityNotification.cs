/*
 * Wraps a native web-identity notification and lets a handler fetch the web request attached to
 * it. Ownership is set at construction. Dispose deletes the native object only when it is owned,
 * and calling it again does nothing because the handle has been cleared.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IHermesWebIdentityNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IHermesWebIdentityNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHermesWebIdentityNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHermesWebIdentityNotification() {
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
          ZenvoLinPINVOKE.delete_IHermesWebIdentityNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IWebRequest getWebRequest() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermesWebIdentityNotification_getWebRequest(swigCPtr);
    // Each call yields a new IWebRequest that owns what the native call returned. A zero pointer
    // becomes null.
    IWebRequest ret = (cPtr == IntPtr.Zero) ? null : new IWebRequest(cPtr, true);
    return ret;
  }

}

}
