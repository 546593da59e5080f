/*
 * Wraps the native constraints for an integer field: minimum, maximum and increment. It derives
 * from IFieldConstraints using the same two-handle scheme as the field wrappers. The base owns an
 * upcast pointer, this class holds the original pointer with the caller's ownership flag, and
 * Dispose clears this handle before disposing the base.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IIntFieldConstraints : IFieldConstraints {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IIntFieldConstraints(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IIntFieldConstraints_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IIntFieldConstraints obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IIntFieldConstraints() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IIntFieldConstraints(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Each bound comes straight from the native object. If a native error is pending, it is rethrown
  /// instead of the value being returned.
  /// </summary>
  public virtual int getMinValue() {
    int ret = ZenvoLinPINVOKE.IIntFieldConstraints_getMinValue(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int getMaxValue() {
    int ret = ZenvoLinPINVOKE.IIntFieldConstraints_getMaxValue(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The increment is unsigned, so it cannot be negative. The three getters query native state
  /// separately and are not checked against one another here.
  /// </summary>
  public virtual uint getIncrement() {
    uint ret = ZenvoLinPINVOKE.IIntFieldConstraints_getIncrement(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
