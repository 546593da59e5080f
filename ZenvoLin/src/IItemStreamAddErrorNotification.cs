/*
 * Wraps a native error notification raised when an add on an item stream fails. It adds nothing to
 * the stream and error-message accessors inherited from IItemStreamErrorNotification. The base
 * gets the upcast pointer, while this class keeps the underived pointer for its own delete.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStreamAddErrorNotification : IItemStreamErrorNotification {
  private HandleRef swigCPtr;

  internal IItemStreamAddErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamAddErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamAddErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// swigCMemOwn belongs to the base. Clearing it here before base.Dispose runs means the base only
  /// resets its handle and does not delete the same native object a second time.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamAddErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }
}

}
