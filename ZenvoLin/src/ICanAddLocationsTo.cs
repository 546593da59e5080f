/*
 * Wraps a native target that locations can be added to; canAdd checks one location and yields a
 * location add operation, which the inherited ICanAddTo_ILocation add overloads accept.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddLocationsTo : ICanAddTo_ILocation {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanAddLocationsTo(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanAddLocationsTo_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanAddLocationsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanAddLocationsTo() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanAddLocationsTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Returns a LocationAddOperation rather than the plain AddOperation used by the account and item
  /// stream targets, matching the location add overloads.
  /// </summary>
  public virtual LocationAddOperation canAdd(ILocation location) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddLocationsTo_canAdd(swigCPtr, ILocation.getCPtr(location));
    // The caller owns any returned operation, and a zero pointer maps to null.
    LocationAddOperation ret = (cPtr == IntPtr.Zero) ? null : new LocationAddOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
