/*
 * Wraps a native object through a handle and forwards check-out queries and actions to native
 * entry points. checkOut and checkIn return an ICancellable that owns its native object, or null
 * when the native side returns a zero pointer. A pending native exception is rethrown after each
 * call. Dispose deletes the native object only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanBeCheckedOut : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the native delete, so a second Dispose, or the finalizer after an explicit
  /// Dispose, cannot delete the same object twice.
  /// </summary>
  private bool swigCMemOwnBase;

  internal ICanBeCheckedOut(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanBeCheckedOut obj) {
    // A null wrapper maps to a zero handle, so native code receives a null pointer instead of a
    // managed exception being thrown here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanBeCheckedOut() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanBeCheckedOut(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual bool isCheckedOutToMe() {
    bool ret = ZenvoLinPINVOKE.ICanBeCheckedOut_isCheckedOutToMe(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IUser getCheckedOutToUser() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanBeCheckedOut_getCheckedOutToUser(swigCPtr);
    IUser ret = (cPtr == IntPtr.Zero) ? null : new IUser(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ICancellable checkOut() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanBeCheckedOut_checkOut(swigCPtr);
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ICancellable checkIn() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanBeCheckedOut_checkIn(swigCPtr);
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
