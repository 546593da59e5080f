/*
 * Holds a native object pointer and has no operations beyond managing its lifetime. Dispose
 * deletes the native object once, and only when this wrapper was created as its owner.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanItemSync : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanItemSync(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanItemSync obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanItemSync() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanItemSync(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppressing finalization after an explicit Dispose stops the finalizer from repeating the
      // work.
      GC.SuppressFinalize(this);
    }
  }

}

}
