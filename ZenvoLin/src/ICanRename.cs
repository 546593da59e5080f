/*
 * Wraps a native object whose single operation, setName, takes no argument and calls the native
 * side through the wrapped handle. Dispose deletes the native object only when this wrapper owns
 * it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanRename : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanRename(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanRename obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanRename() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanRename(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void setName() {
    ZenvoLinPINVOKE.ICanRename_setName(swigCPtr);
    // A failure in the native call is left pending rather than thrown across the boundary, and
    // this check rethrows it as a .NET exception.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
