/*
 * Wraps a native account-started notification that adds no members of its own, so the class only
 * manages lifetime. It keeps its own handle beside the upcast one given to the
 * ISyncAccountNotification base.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncAccountStartedNotification : ISyncAccountNotification {
  private HandleRef swigCPtr;

  internal ISyncAccountStartedNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ISyncAccountStartedNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncAccountStartedNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Deletes this layer's native object at most once, then chains to the base Dispose on every
  /// call.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ISyncAccountStartedNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
