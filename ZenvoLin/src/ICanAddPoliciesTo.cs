/*
 * Wraps a native policy target and manages only its lifetime; it exposes no operations beyond
 * disposal.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddPoliciesTo : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanAddPoliciesTo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanAddPoliciesTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanAddPoliciesTo() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object only if this wrapper owns it, then zeroes the handle so repeated
  /// calls do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanAddPoliciesTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
