/*
 * Wraps a native object and manages only its lifetime. Callers can create it, get its handle for
 * other wrappers, and release it through Dispose or the finalizer. It has no getters.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHaveGroupStats : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHaveGroupStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHaveGroupStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHaveGroupStats() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHaveGroupStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// This constructor creates a new native object and takes ownership, so Dispose deletes it.
  /// </summary>
  public IHaveGroupStats() : this(ZenvoLinPINVOKE.new_IHaveGroupStats(), true) {
  }

}

}
