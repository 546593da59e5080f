/*
 * Base wrapper exposing static getters for the user-property descriptors of who created an item
 * and who last changed it. Each access asks native code afresh and wraps a non-zero result in a
 * new owning IItemUserProperty, returning null otherwise. Dispose releases the native object at
 * most once and only when owned.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveUserModificationStatsPropertyExtensions : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IItemCanHaveUserModificationStatsPropertyExtensions(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemCanHaveUserModificationStatsPropertyExtensions obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveUserModificationStatsPropertyExtensions() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Once the handle is zeroed, later calls still suppress finalization but skip the native
      // delete.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveUserModificationStatsPropertyExtensions(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static IItemUserProperty CreatedByUser {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveUserModificationStatsPropertyExtensions_CreatedByUser_get();
      IItemUserProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemUserProperty(cPtr, true);       
      return ret;
    } 
  }

  public static IItemUserProperty LastModifiedByUser {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveUserModificationStatsPropertyExtensions_LastModifiedByUser_get();
      IItemUserProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemUserProperty(cPtr, true);       
      return ret;
    } 
  }

  /// <summary>
  /// The object created here is owned, so Dispose or the finalizer deletes it.
  /// </summary>
  public IItemCanHaveUserModificationStatsPropertyExtensions() : this(ZenvoLinPINVOKE.new_IItemCanHaveUserModificationStatsPropertyExtensions(), true) {
  }

}

}
