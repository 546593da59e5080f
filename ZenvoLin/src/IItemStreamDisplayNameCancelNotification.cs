/*
 * Wraps a native cancel notification for a display-name change and exposes the affected item
 * stream. The finalizer calls Dispose(false). An explicit Dispose calls Dispose(true) and then
 * suppresses finalization. Either path deletes the owned native object at most once.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamDisplayNameCancelNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected so that derived classes can clear it during their own disposal and prevent a
  /// duplicate delete here.
  /// </summary>
  protected bool swigCMemOwn;
  internal IItemStreamDisplayNameCancelNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamDisplayNameCancelNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemStreamDisplayNameCancelNotification() {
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
          ZenvoLinPINVOKE.delete_IItemStreamDisplayNameCancelNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Each call builds a new IItemStream that owns its pointer, or returns null for a zero pointer.
  /// No pending native error is checked here.
  /// </summary>
  public virtual IItemStream getStream() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStreamDisplayNameCancelNotification_getStream(swigCPtr);
    IItemStream ret = (cPtr == IntPtr.Zero) ? null : new IItemStream(cPtr, true);
    return ret;
  }
}

}
