/*
 * Managed wrapper for the native modification-stats properties object, built on
 * IItemCanHaveModificationStatsPropertyExtensions so the creation and last-modification date
 * getters come with it. The internal constructor gives the base an upcast pointer with ownership
 * true and records cMemoryOwn for its own pointer. Dispose tears down the derived handle and then
 * the base one, under a lock on the instance.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveModificationStatsProperties : IItemCanHaveModificationStatsPropertyExtensions {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IItemCanHaveModificationStatsProperties(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemCanHaveModificationStatsProperties_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemCanHaveModificationStatsProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveModificationStatsProperties() {
    Dispose();
  }

  /// <summary>
  /// The lock keeps concurrent Dispose calls on the same instance from both reaching the native
  /// delete.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveModificationStatsProperties(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static IItemBooleanProperty IsAvailable {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveModificationStatsProperties_IsAvailable_get();
      // A zero pointer from native code maps to null rather than to a wrapper.
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public static IItemBooleanProperty IsEverSupported {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveModificationStatsProperties_IsEverSupported_get();
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public IItemCanHaveModificationStatsProperties() : this(ZenvoLinPINVOKE.new_IItemCanHaveModificationStatsProperties(), true) {
  }

}

}
