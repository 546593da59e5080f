/*
 * Managed wrapper over a native object that extends IItemCanHaveFileStatsPropertyExtensions, so
 * the static FileName, FileExtension and FileSize getters are reachable through it as well. The
 * constructor upcasts cPtr for the base and keeps the original for itself; Dispose deletes the
 * derived handle if owned, zeroes it, then calls the base Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveFileStatsProperties : IItemCanHaveFileStatsPropertyExtensions {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IItemCanHaveFileStatsProperties(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemCanHaveFileStatsProperties_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemCanHaveFileStatsProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveFileStatsProperties() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Zeroing the handle after the delete means a second Dispose or the later finalizer finds
      // IntPtr.Zero and skips the native call.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveFileStatsProperties(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static IItemBooleanProperty IsAvailable {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveFileStatsProperties_IsAvailable_get();
      // Every read builds a new owning wrapper, so two reads give two distinct objects.
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public static IItemBooleanProperty IsEverSupported {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveFileStatsProperties_IsEverSupported_get();
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public IItemCanHaveFileStatsProperties() : this(ZenvoLinPINVOKE.new_IItemCanHaveFileStatsProperties(), true) {
  }

}

}
