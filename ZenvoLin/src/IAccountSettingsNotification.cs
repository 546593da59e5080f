/*
 * Holds a native account-settings notification and returns its settings as IContentType and its
 * account as IAccount. Both are new owning wrappers, or null for a zero pointer. Cleanup runs
 * through Dispose or the finalizer, and deletes the native object only while swigCMemOwn is set.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IAccountSettingsNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// This is true when this wrapper must delete the native object. Dispose sets it to false just
  /// before the delete, so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAccountSettingsNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef keeps this wrapper reachable for the length of each native call that receives
    // swigCPtr.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountSettingsNotification obj) {
    // A null wrapper becomes a zero handle, so the native side receives a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountSettingsNotification() {
    // Covers wrappers that are never disposed explicitly. It takes the same path as Dispose(true).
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
          ZenvoLinPINVOKE.delete_IAccountSettingsNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IContentType getAccountSettings() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSettingsNotification_getAccountSettings(swigCPtr);
    IContentType ret = (cPtr == IntPtr.Zero) ? null : new IContentType(cPtr, true);
    return ret;
  }

  public virtual IAccount getAccount() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccountSettingsNotification_getAccount(swigCPtr);
    IAccount ret = (cPtr == IntPtr.Zero) ? null : new IAccount(cPtr, true);
    return ret;
  }

}

}
