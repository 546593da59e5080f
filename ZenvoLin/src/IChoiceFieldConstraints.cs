/*
 * Wraps native constraints for a choice field and adds no calls of its own, so all of its
 * behaviour comes from IFieldConstraints. This class handles only lifetime: the base receives an
 * upcast pointer, and Dispose deletes this layer's native object only when the wrapper owns it,
 * then chains to base.Dispose.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IChoiceFieldConstraints : IFieldConstraints {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IChoiceFieldConstraints(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IChoiceFieldConstraints_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IChoiceFieldConstraints obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IChoiceFieldConstraints() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IChoiceFieldConstraints(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

}

}
