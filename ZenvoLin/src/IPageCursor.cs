/*
 * Wraps a native page cursor with only construction and disposal. The public constructor creates a
 * new native cursor that this wrapper owns and deletes in Dispose or in the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IPageCursor : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPageCursor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPageCursor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPageCursor() {
    Dispose();
  }

  /// <summary>
  /// Zeroing the handle under the lock makes later calls skip the native delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IPageCursor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public IPageCursor() : this(ZenvoLinPINVOKE.new_IPageCursor(), true) {
  }

}

}
