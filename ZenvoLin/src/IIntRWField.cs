/*
 * Wraps a writable integer field, extending IIntField with setValue, a null-support query and a
 * constraints query. Construction stacks three handles: this class keeps cPtr, IIntField receives
 * an upcast pointer, and IField below that receives a further upcast. Each base owns its own copy.
 * Dispose unwinds them from the most derived class down to the base.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IIntRWField : IIntField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IIntRWField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IIntRWField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IIntRWField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IIntRWField() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IIntRWField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void setValue(int value) {
    // No check against getConstraints is made on the managed side. Any native error raised while
    // setting the value is rethrown here as a managed exception.
    ZenvoLinPINVOKE.IIntRWField_setValue(swigCPtr, value);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual ICanSetToNull supportsNullValues() {
    IntPtr cPtr = ZenvoLinPINVOKE.IIntRWField_supportsNullValues(swigCPtr);
    // A zero pointer gives null, so callers must check the result before using it. Otherwise the
    // wrapper owns the returned object.
    ICanSetToNull ret = (cPtr == IntPtr.Zero) ? null : new ICanSetToNull(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IIntFieldConstraints getConstraints() {
    IntPtr cPtr = ZenvoLinPINVOKE.IIntRWField_getConstraints(swigCPtr);
    // Every call builds a new owning IIntFieldConstraints, so two calls give two distinct
    // wrappers.
    IIntFieldConstraints ret = (cPtr == IntPtr.Zero) ? null : new IIntFieldConstraints(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
