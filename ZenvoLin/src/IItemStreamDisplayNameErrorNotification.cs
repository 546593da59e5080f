/*
 * Wraps a native error notification for a failed display-name change on an item stream. It adds
 * the display name that was given as input to the stream and error-message accessors inherited
 * from IItemStreamErrorNotification, and it shares that base's ownership flag.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamDisplayNameErrorNotification : IItemStreamErrorNotification {
  private HandleRef swigCPtr;

  internal IItemStreamDisplayNameErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamDisplayNameErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamDisplayNameErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes the derived native object first and clears the shared flag, so the base's disposal
  /// only resets its handle.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamDisplayNameErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Each call returns a new SyncString that owns its native copy. Callers that call it repeatedly
  /// receive separate wrappers to dispose.
  /// </summary>
  public virtual SyncString getInputDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemStreamDisplayNameErrorNotification_getInputDisplayName(swigCPtr), true);
    return ret;
  }
}

}
