/*
 * Wraps a native record that holds a boolean flag, an ICanRemoveItemStreamsFrom behavior and an
 * IPrepare step, and reaches it through a HandleRef. Every property and method passes that handle
 * to a ZenvoLinPINVOKE entry point. Pointers coming back from native code get a new wrapper on
 * each call. The public constructors allocate native memory that this wrapper owns. Dispose or the
 * finalizer frees that memory at most once and then zeroes the handle.
 */
namespace ZenvoLin {

using global::System;
using global::System.Runtime.InteropServices;

public class SupportsCanRemoveItemStreamsFrom : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object; when false, Dispose only drops the handle.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanRemoveItemStreamsFrom(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef keeps this wrapper from being collected while a native call that uses the pointer
    // is still running.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanRemoveItemStreamsFrom obj) {
    // A null wrapper becomes a zero pointer, so native code receives a null pointer instead of
    // this method throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanRemoveItemStreamsFrom() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Once the native memory has been released explicitly, the finalizer has nothing left to do,
    // so it is skipped.
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps the finalizer and an explicit Dispose from running this at the same time. The
    // flag is cleared before delete, and the handle is zeroed afterwards, so a repeated call does
    // nothing.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanRemoveItemStreamsFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanRemoveItemStreamsFrom second {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_second_set(swigCPtr, ICanRemoveItemStreamsFrom.getCPtr(value));
      // Native errors are stored as pending instead of being thrown; this check rethrows them on
      // the managed side after the call returns.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_second_get(swigCPtr);
      // Each read builds a new owning wrapper, so disposing it frees the native object it points
      // to; a zero pointer gives null.
      ICanRemoveItemStreamsFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemoveItemStreamsFrom(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_everSupports(swigCPtr);
    return ret;
  }

  public ICanRemoveItemStreamsFrom behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_behavior(swigCPtr);
    // Unlike the property getters, this does not check for a pending native exception.
    ICanRemoveItemStreamsFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemoveItemStreamsFrom(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveItemStreamsFrom_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// A null behavior or prepare is passed as a zero pointer through getCPtr; this wrapper owns the
  /// new native object.
  /// </summary>
  public SupportsCanRemoveItemStreamsFrom(bool everSupports, ICanRemoveItemStreamsFrom behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanRemoveItemStreamsFrom__SWIG_0(everSupports, ICanRemoveItemStreamsFrom.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanRemoveItemStreamsFrom() : this(ZenvoLinPINVOKE.new_SupportsCanRemoveItemStreamsFrom__SWIG_1(), true) {
  }

  /// <summary>
  /// Copies the native state of other; a null other sends a zero pointer to the native copy call.
  /// </summary>
  public SupportsCanRemoveItemStreamsFrom(SupportsCanRemoveItemStreamsFrom other) : this(ZenvoLinPINVOKE.new_SupportsCanRemoveItemStreamsFrom__SWIG_2(SupportsCanRemoveItemStreamsFrom.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
