/*
 * Wraps a native read-write number field, adding value setting, a null-support query and
 * constraints on top of the INumberField base. The constructor gives the base the pointer returned
 * by the upcast call. This class keeps the original pointer and its own ownership flag. Dispose
 * frees the derived part first and then chains to the base. After each native call the
 * SWIGPendingException state is checked, so an error raised in native code is rethrown here as a
 * managed exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class INumberRWField : INumberField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives ownership true for its upcast pointer; cMemoryOwn only decides
  /// whether this class deletes the derived pointer.
  /// </summary>
  internal INumberRWField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.INumberRWField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(INumberRWField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~INumberRWField() {
    Dispose();
  }

  /// <summary>
  /// Clearing the flag and zeroing the handle inside the lock make a second call, including the one
  /// from the finalizer, skip the native delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_INumberRWField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The base part is released last, still inside this lock, after the derived handle has been
      // cleared.
      base.Dispose();
    }
  }

  public virtual void setValue(double value) {
    ZenvoLinPINVOKE.INumberRWField_setValue(swigCPtr, value);
    // The value is sent to native code first; a pending native error then surfaces as a managed
    // exception.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual ICanSetToNull supportsNullValues() {
    IntPtr cPtr = ZenvoLinPINVOKE.INumberRWField_supportsNullValues(swigCPtr);
    ICanSetToNull ret = (cPtr == IntPtr.Zero) ? null : new ICanSetToNull(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual INumberFieldConstraints getConstraints() {
    IntPtr cPtr = ZenvoLinPINVOKE.INumberRWField_getConstraints(swigCPtr);
    INumberFieldConstraints ret = (cPtr == IntPtr.Zero) ? null : new INumberFieldConstraints(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
