/*
 * Wraps a native integer field derived from IField, returning its current value and, where native
 * code supplies one, a writable view of the same field. Two handles are kept. The base class holds
 * an upcast pointer that it always owns, while this class keeps the original pointer with the
 * caller's ownership flag.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IIntField : IField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer is passed with ownership true, so the base deletes its copy on disposal
  /// even when this wrapper does not own cPtr.
  /// </summary>
  internal IIntField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IIntField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IIntField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IIntField() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IIntField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // This runs after this class's handle is cleared, so the derived pointer is released before
      // the base one, under the same lock.
      base.Dispose();
    }
  }

  public virtual int getValue() {
    int ret = ZenvoLinPINVOKE.IIntField_getValue(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IIntRWField getRWField() {
    IntPtr cPtr = ZenvoLinPINVOKE.IIntField_getRWField(swigCPtr);
    // A zero pointer from native code gives null. Otherwise the new wrapper owns the result.
    IIntRWField ret = (cPtr == IntPtr.Zero) ? null : new IIntRWField(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
