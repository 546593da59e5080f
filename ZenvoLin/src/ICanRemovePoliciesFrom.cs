/*
 * Holds a handle to a native object and offers no operation besides releasing it, either by
 * explicit Dispose or from the finalizer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanRemovePoliciesFrom : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanRemovePoliciesFrom(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanRemovePoliciesFrom obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanRemovePoliciesFrom() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before the delete call, so a second Dispose cannot free the same
          // native object again.
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanRemovePoliciesFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
