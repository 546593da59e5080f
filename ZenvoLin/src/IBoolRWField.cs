/*
 * Extends the boolean field wrapper with writes: setting the value, asking whether the field may
 * be set to null and fetching its constraints.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IBoolRWField : IBoolField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IBoolRWField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IBoolRWField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IBoolRWField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBoolRWField() {
    Dispose();
  }

  /// <summary>
  /// Three wrapper layers each hold their own pointer, so disposal runs down the chain: this one,
  /// then the boolean field, then the generic field.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IBoolRWField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void setValue(bool value) {
    ZenvoLinPINVOKE.IBoolRWField_setValue(swigCPtr, value);
    // Errors raised on the native side are stored as pending and rethrown here as managed
    // exceptions after the call returns.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual ICanSetToNull supportsNullValues() {
    IntPtr cPtr = ZenvoLinPINVOKE.IBoolRWField_supportsNullValues(swigCPtr);
    ICanSetToNull ret = (cPtr == IntPtr.Zero) ? null : new ICanSetToNull(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IBoolFieldConstraints getConstraints() {
    IntPtr cPtr = ZenvoLinPINVOKE.IBoolRWField_getConstraints(swigCPtr);
    // Null means the native side returned no constraints object; a non-null result is owned by the
    // caller.
    IBoolFieldConstraints ret = (cPtr == IntPtr.Zero) ? null : new IBoolFieldConstraints(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
