/*
 * Holds a native pointer in a HandleRef and deletes it through Dispose or the finalizer, but only
 * when it was constructed with cMemoryOwn set.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanItemRefreshSync : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanItemRefreshSync(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive IntPtr.Zero instead of a null
  /// reference.
  /// </summary>
  internal static HandleRef getCPtr(ICanItemRefreshSync obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanItemRefreshSync() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanItemRefreshSync(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

}

}
