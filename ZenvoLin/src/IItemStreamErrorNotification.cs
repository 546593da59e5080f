/*
 * Base wrapper for the item-stream error notifications, exposing the affected stream and an error
 * message. Derived classes pass it an upcast pointer and share its protected ownership flag. Each
 * derived Dispose deletes its own native object, clears that flag and then calls this
 * Dispose(bool), which only resets the handle at that point.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamErrorNotification : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Shared with derived classes. It is cleared by whichever Dispose deletes first, so one native
  /// object is freed once across the class chain.
  /// </summary>
  protected bool swigCMemOwn;
  internal IItemStreamErrorNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemStreamErrorNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// When reached from a derived class, swigCMemOwn is already false. This step then only resets
  /// the handle, and delete_IItemStreamErrorNotification is skipped.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Returns a new IItemStream that owns its pointer, or null when the pointer is zero.
  /// </summary>
  public virtual IItemStream getStream() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStreamErrorNotification_getStream(swigCPtr);
    IItemStream ret = (cPtr == IntPtr.Zero) ? null : new IItemStream(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Returns a new owning SyncString per call. No pending native error is checked.
  /// </summary>
  public virtual SyncString getErrorMessage() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemStreamErrorNotification_getErrorMessage(swigCPtr), true);
    return ret;
  }
}

}
