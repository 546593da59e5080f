/*
 * Wraps a native display-name notification for an item stream, exposing the name and the stream it
 * belongs to. The finalizer calls Dispose(false). An explicit Dispose calls Dispose(true) and then
 * suppresses finalization. The native object is deleted at most once, and only when this wrapper
 * owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamDisplayNameNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected so a derived class can take over the delete by clearing it first.
  /// </summary>
  protected bool swigCMemOwn;
  internal IItemStreamDisplayNameNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamDisplayNameNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemStreamDisplayNameNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock, together with clearing the flag before the delete, means repeated Dispose calls
  /// leave the native object deleted once. Afterwards the handle is zero.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamDisplayNameNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns a new owning SyncString on each call, without checking for a pending native error.
  /// </summary>
  public virtual SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemStreamDisplayNameNotification_getDisplayName(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Zero maps to null. Otherwise the result is a new IItemStream that owns its pointer.
  /// </summary>
  public virtual IItemStream getStream() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStreamDisplayNameNotification_getStream(swigCPtr);
    IItemStream ret = (cPtr == IntPtr.Zero) ? null : new IItemStream(cPtr, true);
    return ret;
  }
}

}
