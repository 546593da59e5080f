/*
 * Wraps the native user-modification-stats properties object, layered over
 * IItemCanHaveUserModificationStatsPropertyExtensions, which supplies the CreatedByUser and
 * LastModifiedByUser getters. Two handles live in one instance, cPtr here and its upcast in the
 * base, each with its own ownership flag. IsAvailable and IsEverSupported return boolean property
 * descriptors straight from native code, or null for a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveUserModificationStatsProperties : IItemCanHaveUserModificationStatsPropertyExtensions {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast runs in the base constructor call before this body, so the base handle is set up
  /// before this class stores cPtr.
  /// </summary>
  internal IItemCanHaveUserModificationStatsProperties(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemCanHaveUserModificationStatsProperties_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemCanHaveUserModificationStatsProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveUserModificationStatsProperties() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveUserModificationStatsProperties(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // The base handle is released only after the derived one, by chaining to base.Dispose inside
      // the same lock.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static IItemBooleanProperty IsAvailable {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveUserModificationStatsProperties_IsAvailable_get();
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public static IItemBooleanProperty IsEverSupported {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveUserModificationStatsProperties_IsEverSupported_get();
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public IItemCanHaveUserModificationStatsProperties() : this(ZenvoLinPINVOKE.new_IItemCanHaveUserModificationStatsProperties(), true) {
  }

}

}
