/*
 * Wraps a native stream remove-error notification and reads its stream id from native code,
 * keeping its own handle alongside the handle held by its base class.
 */
using global::System;
using global::System.Runtime.InteropServices;

namespace ZenvoLin {
public class IItemStreamRemoveErrorNotification : IItemStreamErrorNotification {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by the upcast call, while this class keeps the
  /// original pointer for its own native calls.
  /// </summary>
  internal IItemStreamRemoveErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamRemoveErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamRemoveErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases this level's handle first, then lets the base class release its own handle while
  /// still holding the same lock.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamRemoveErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual int getStreamId() {
    int ret = ZenvoLinPINVOKE.IItemStreamRemoveErrorNotification_getStreamId(swigCPtr);
    return ret;
  }

}

}
