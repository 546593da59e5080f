/*
 * Base wrapper for native field constraints, managing the native object's lifetime and reporting
 * whether a value is required; the boolean constraints wrapper derives from it.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IFieldConstraints : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IFieldConstraints(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IFieldConstraints obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IFieldConstraints() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IFieldConstraints(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Any native error is rethrown as a managed exception after the call, so a returned false means
  /// the call itself succeeded.
  /// </summary>
  public virtual bool isRequired() {
    bool ret = ZenvoLinPINVOKE.IFieldConstraints_isRequired(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
