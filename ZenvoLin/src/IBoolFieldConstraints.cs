/*
 * Wraps a native constraints object for boolean fields; it adds no members of its own and exposes
 * only what the base constraints wrapper offers, such as isRequired.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IBoolFieldConstraints : IFieldConstraints {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IBoolFieldConstraints(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IBoolFieldConstraints_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IBoolFieldConstraints obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IBoolFieldConstraints() {
    Dispose();
  }

  /// <summary>
  /// Releases this wrapper's pointer first, then lets the base release its separately owned upcast
  /// pointer.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IBoolFieldConstraints(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

}

}
