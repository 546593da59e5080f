/*
 * Wraps a native choice field, derived from IField, that hands out its value and a read-write view
 * as new managed wrappers. Each accessor turns a zero native pointer into null. Otherwise it wraps
 * the pointer with ownership true, so the returned object deletes its native counterpart when
 * disposed or finalized.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IChoiceField : IField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IChoiceField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IChoiceField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IChoiceField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IChoiceField() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IChoiceField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual ISetValue getValue() {
    IntPtr cPtr = ZenvoLinPINVOKE.IChoiceField_getValue(swigCPtr);
    ISetValue ret = (cPtr == IntPtr.Zero) ? null : new ISetValue(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// IChoiceRWField extends this class, so the result can also be used wherever an IChoiceField is
  /// expected. A zero pointer yields null.
  /// </summary>
  public virtual IChoiceRWField getRWField() {
    IntPtr cPtr = ZenvoLinPINVOKE.IChoiceField_getRWField(swigCPtr);
    IChoiceRWField ret = (cPtr == IntPtr.Zero) ? null : new IChoiceRWField(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
