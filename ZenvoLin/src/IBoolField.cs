/*
 * Wraps a native boolean field object so managed code can read its value and obtain a writable
 * view, building on the generic field wrapper it extends.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IBoolField : IField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer goes to the base wrapper, which always owns it; this wrapper keeps the
  /// original pointer and deletes it only when cMemoryOwn was true.
  /// </summary>
  internal IBoolField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IBoolField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IBoolField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBoolField() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IBoolField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual bool getValue() {
    bool ret = ZenvoLinPINVOKE.IBoolField_getValue(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IBoolRWField getRWField() {
    IntPtr cPtr = ZenvoLinPINVOKE.IBoolField_getRWField(swigCPtr);
    // A zero pointer yields null; otherwise the caller owns the new wrapper and should dispose it.
    IBoolRWField ret = (cPtr == IntPtr.Zero) ? null : new IBoolRWField(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
