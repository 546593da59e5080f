/*
 * Base wrapper holding a native handle and an ownership flag; Dispose deletes the native object
 * only when it is owned and the handle is non-zero, then zeroes the handle so later calls,
 * including the finalizer's, do nothing. Derived property classes override Dispose and call this
 * one last.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveChildrenPropertyExtensions : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IItemCanHaveChildrenPropertyExtensions(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemCanHaveChildrenPropertyExtensions obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveChildrenPropertyExtensions() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveChildrenPropertyExtensions(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The public constructor creates a fresh native object and takes ownership of it.
  /// </summary>
  public IItemCanHaveChildrenPropertyExtensions() : this(ZenvoLinPINVOKE.new_IItemCanHaveChildrenPropertyExtensions(), true) {
  }

}

}
