/*
 * Base wrapper exposing static getters for the creation-date and last-modification-date property
 * descriptors of a native item. Each access calls native code and returns a new owning
 * IItemDateTimeProperty, or null for a zero pointer. Dispose deletes the native object only if
 * this wrapper owns it and the handle is still set, then clears the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveModificationStatsPropertyExtensions : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IItemCanHaveModificationStatsPropertyExtensions(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for a null argument so it can be passed to native calls as a null
  /// pointer.
  /// </summary>
  internal static HandleRef getCPtr(IItemCanHaveModificationStatsPropertyExtensions obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveModificationStatsPropertyExtensions() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveModificationStatsPropertyExtensions(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static IItemDateTimeProperty CreationDate {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveModificationStatsPropertyExtensions_CreationDate_get();
      IItemDateTimeProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemDateTimeProperty(cPtr, true);       
      return ret;
    } 
  }

  public static IItemDateTimeProperty LastModificationDate {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveModificationStatsPropertyExtensions_LastModificationDate_get();
      IItemDateTimeProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemDateTimeProperty(cPtr, true);       
      return ret;
    } 
  }

  /// <summary>
  /// Creates and owns a new native object.
  /// </summary>
  public IItemCanHaveModificationStatsPropertyExtensions() : this(ZenvoLinPINVOKE.new_IItemCanHaveModificationStatsPropertyExtensions(), true) {
  }

}

}
