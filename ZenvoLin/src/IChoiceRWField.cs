/*
 * Extends IChoiceField with writing a value and with reaching the field's value set, choice
 * composer, null support and constraints. Every getter wraps a non-zero native pointer in a new
 * owning wrapper and returns null for a zero one, then rethrows any pending native exception. The
 * constructor passes its upcast pointer down to IChoiceField and IField, and each layer keeps and
 * frees its own handle.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IChoiceRWField : IChoiceField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IChoiceRWField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IChoiceRWField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IChoiceRWField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IChoiceRWField() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IChoiceRWField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void setValue(ISetValue value) {
    ZenvoLinPINVOKE.IChoiceRWField_setValue(swigCPtr, ISetValue.getCPtr(value));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IValueSet getChoiceValueSet() {
    IntPtr cPtr = ZenvoLinPINVOKE.IChoiceRWField_getChoiceValueSet(swigCPtr);
    IValueSet ret = (cPtr == IntPtr.Zero) ? null : new IValueSet(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call builds a fresh IMultiChoiceComposer wrapper that carries its own ownership.
  /// </summary>
  public virtual IMultiChoiceComposer getChoiceComposer() {
    IntPtr cPtr = ZenvoLinPINVOKE.IChoiceRWField_getChoiceComposer(swigCPtr);
    IMultiChoiceComposer ret = (cPtr == IntPtr.Zero) ? null : new IMultiChoiceComposer(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an ICanSetToNull wrapper, not a bool. A zero native pointer yields null, so test the
  /// result before using it.
  /// </summary>
  public virtual ICanSetToNull supportsNullValues() {
    IntPtr cPtr = ZenvoLinPINVOKE.IChoiceRWField_supportsNullValues(swigCPtr);
    ICanSetToNull ret = (cPtr == IntPtr.Zero) ? null : new ICanSetToNull(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the narrower IChoiceFieldConstraints type, owned by the returned wrapper, so disposing
  /// it deletes the constraints object and then runs IFieldConstraints.Dispose.
  /// </summary>
  public virtual IChoiceFieldConstraints getConstraints() {
    IntPtr cPtr = ZenvoLinPINVOKE.IChoiceRWField_getConstraints(swigCPtr);
    IChoiceFieldConstraints ret = (cPtr == IntPtr.Zero) ? null : new IChoiceFieldConstraints(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
