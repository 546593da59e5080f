/*
 * Wraps a native object as a subclass of ICanRemoveFrom_ILocation, keeping its own pointer while
 * the base keeps an upcast one. Dispose deletes the derived native object at most once, zeroes its
 * pointer, then passes on to the base's Dispose.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanRemoveLocationsFrom : ICanRemoveFrom_ILocation {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives the upcast pointer marked as owned, while whether this wrapper
  /// deletes the derived object follows cMemoryOwn.
  /// </summary>
  internal ICanRemoveLocationsFrom(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanRemoveLocationsFrom_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanRemoveLocationsFrom obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanRemoveLocationsFrom() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanRemoveLocationsFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

}

}
