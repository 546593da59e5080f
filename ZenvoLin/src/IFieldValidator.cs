/*
 * Holds a native field validator behind a managed handle and asks it whether its field is valid,
 * returning the answer as a ValidationPair that takes ownership of the native result.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IFieldValidator : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IFieldValidator(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IFieldValidator obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IFieldValidator() {
	// Calls the public Dispose, which frees the native object only if owned and does nothing if
	// repeated.
	Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IFieldValidator(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Calling this inside Dispose means an explicit Dispose also stops a later finalizer run.
      GC.SuppressFinalize(this);
    }
  }

  public virtual ValidationPair isValid() {
    // The true flag hands ownership of the returned native object to the new ValidationPair, which
    // deletes it when disposed.
    ValidationPair ret = new ValidationPair(ZenvoLinPINVOKE.IFieldValidator_isValid(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
