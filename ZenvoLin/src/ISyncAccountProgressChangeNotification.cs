/*
 * Wraps a native account progress-change notification and reads three unsigned counters from it
 * through P/Invoke calls. The constructor gives the ISyncAccountNotification base an upcast
 * pointer but keeps the original pointer here, so each layer holds its own handle. Dispose
 * releases this layer's native object and then chains to the base.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncAccountProgressChangeNotification : ISyncAccountNotification {
  private HandleRef swigCPtr;

  internal ISyncAccountProgressChangeNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ISyncAccountProgressChangeNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncAccountProgressChangeNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The ownership flag is cleared before the delete, and the handle is then zeroed, so any later
  /// call finds a zero handle and goes straight to base.Dispose.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ISyncAccountProgressChangeNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Each getter passes swigCPtr as it stands; nothing here checks whether Dispose has already
  /// zeroed it.
  /// </summary>
  public virtual uint getSyncedItems() {
    uint ret = ZenvoLinPINVOKE.ISyncAccountProgressChangeNotification_getSyncedItems(swigCPtr);
    return ret;
  }

  public virtual uint getTotalItems() {
    uint ret = ZenvoLinPINVOKE.ISyncAccountProgressChangeNotification_getTotalItems(swigCPtr);
    return ret;
  }

  public virtual uint getErrors() {
    uint ret = ZenvoLinPINVOKE.ISyncAccountProgressChangeNotification_getErrors(swigCPtr);
    return ret;
  }

}

}
