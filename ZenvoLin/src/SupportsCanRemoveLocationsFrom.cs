/*
 * Exposes a native record that pairs a boolean flag with an ICanRemoveLocationsFrom behavior and
 * an IPrepare step. Access goes through a HandleRef that is passed to ZenvoLinPINVOKE for every
 * read, write and call. Returned native pointers become new wrapper objects, or null when the
 * pointer is zero. Objects built through the public constructors own their native memory. That
 * memory is released by Dispose or the finalizer, which zero the handle so later disposal does
 * nothing.
 */
namespace ZenvoLin {

using global::System;
using global::System.Runtime.InteropServices;

public class SupportsCanRemoveLocationsFrom : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native object or only forgets the pointer.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanRemoveLocationsFrom(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // Passing this to HandleRef keeps the wrapper alive until any native call that uses the
    // pointer has returned.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanRemoveLocationsFrom obj) {
    // Null maps to a zero-pointer HandleRef, which native code sees as a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanRemoveLocationsFrom() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The ownership flag is cleared before delete so a concurrent or repeated call cannot free the
    // memory twice. A wrapper that does not own its object just has its handle zeroed.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanRemoveLocationsFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanRemoveLocationsFrom second {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_second_set(swigCPtr, ICanRemoveLocationsFrom.getCPtr(value));
      // A native failure during the set is raised here as a managed exception once the call has
      // returned.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_second_get(swigCPtr);
      // The getter wraps the pointer with ownership, so each call yields a distinct wrapper whose
      // disposal deletes the native object.
      ICanRemoveLocationsFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemoveLocationsFrom(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_everSupports(swigCPtr);
    // Returns the result of the native everSupports call for this record; no pending-exception
    // check follows it.
    return ret;
  }

  public ICanRemoveLocationsFrom behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_behavior(swigCPtr);
    ICanRemoveLocationsFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemoveLocationsFrom(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveLocationsFrom_prepare(swigCPtr);
    // The result is wrapped as owning; a zero pointer from native code becomes null.
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// The arguments are converted through getCPtr, so null values reach the native constructor as
  /// zero pointers.
  /// </summary>
  public SupportsCanRemoveLocationsFrom(bool everSupports, ICanRemoveLocationsFrom behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanRemoveLocationsFrom__SWIG_0(everSupports, ICanRemoveLocationsFrom.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanRemoveLocationsFrom() : this(ZenvoLinPINVOKE.new_SupportsCanRemoveLocationsFrom__SWIG_1(), true) {
  }

  /// <summary>
  /// Builds a native copy of other that this wrapper owns, and rethrows any native error raised
  /// during the copy.
  /// </summary>
  public SupportsCanRemoveLocationsFrom(SupportsCanRemoveLocationsFrom other) : this(ZenvoLinPINVOKE.new_SupportsCanRemoveLocationsFrom__SWIG_2(SupportsCanRemoveLocationsFrom.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
