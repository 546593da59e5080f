/*
 * Base wrapper for item-stream location notifications, exposing the affected stream. The finalizer
 * calls Dispose(false). An explicit Dispose calls Dispose(true) and suppresses finalization.
 * Derived wrappers clear the shared flag before this Dispose(bool) runs.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamLocationsNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected so that derived classes can clear it after deleting through their own pointer.
  /// </summary>
  protected bool swigCMemOwn;
  internal IItemStreamLocationsNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamLocationsNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemStreamLocationsNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// When a derived class has already deleted the object, the flag is false and this step only
  /// clears the handle.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamLocationsNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Null on a zero pointer. Otherwise a new IItemStream that owns its pointer.
  /// </summary>
  public virtual IItemStream getStream() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStreamLocationsNotification_getStream(swigCPtr);
    IItemStream ret = (cPtr == IntPtr.Zero) ? null : new IItemStream(cPtr, true);
    return ret;
  }
}

}
