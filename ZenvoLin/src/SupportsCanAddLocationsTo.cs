/*
 * Holds a native object through a HandleRef and forwards each property access and method call to a
 * matching ZenvoLinPINVOKE function, passing that handle first. Reads of the two object slots
 * return fresh wrappers, or null for a zero pointer. The object-slot accessors and two of the
 * constructors check for a pending native exception after the call and rethrow it. Disposal
 * deletes the native object only if this wrapper owns it, then zeroes the handle.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanAddLocationsTo : IDisposable {
  internal SupportsCanAddLocationsTo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  internal static HandleRef getCPtr(SupportsCanAddLocationsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer passes false, but Dispose(bool) does the same work either way, so an owned
  /// object that was never disposed is still deleted once the collector finalizes it.
  /// </summary>
  ~SupportsCanAddLocationsTo() {
    Dispose(false);
  }

  public void Dispose() {
    // Suppressing finalization after the native delete keeps the finalizer from running Dispose
    // again for this object.
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanAddLocationsTo(swigCPtr);
        }
        // Zeroing the handle even when it was not owned turns every later Dispose into a no-op.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanAddLocationsTo_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddLocationsTo_first_set(swigCPtr, value);
    } 
  }

  public ICanAddLocationsTo second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddLocationsTo_second_get(swigCPtr);
      ICanAddLocationsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddLocationsTo(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddLocationsTo_second_set(swigCPtr, ICanAddLocationsTo.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddLocationsTo_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddLocationsTo_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanAddLocationsTo_everSupports(swigCPtr);
    return ret;
  }

  public ICanAddLocationsTo behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddLocationsTo_behavior(swigCPtr);
    // Builds the same kind of wrapper as the second property's getter, created anew on every call.
    ICanAddLocationsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddLocationsTo(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddLocationsTo_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Both object arguments go through getCPtr, so null is accepted and arrives natively as a zero
  /// pointer; the exception check runs once this wrapper already holds the new pointer.
  /// </summary>
  public SupportsCanAddLocationsTo(bool everSupports, ICanAddLocationsTo behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanAddLocationsTo__SWIG_0(everSupports, ICanAddLocationsTo.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanAddLocationsTo() : this(ZenvoLinPINVOKE.new_SupportsCanAddLocationsTo__SWIG_1(), true) {
  }

  public SupportsCanAddLocationsTo(SupportsCanAddLocationsTo other) : this(ZenvoLinPINVOKE.new_SupportsCanAddLocationsTo__SWIG_2(SupportsCanAddLocationsTo.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
