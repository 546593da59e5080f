/*
 * Presents a native object to C# through ZenvoLinPINVOKE calls that take the stored handle,
 * covering a boolean slot, two object slots and three reader methods. Returned pointers become new
 * wrappers, or null when zero, and the object-slot accessors rethrow any exception pending from
 * the native call. A lock and an ownership flag make Dispose and the finalizer delete an owned
 * native object at most once.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanBeRemoved : IDisposable {
  /// <summary>
  /// Called with an existing pointer; the flag decides whether this wrapper will later delete it.
  /// </summary>
  internal SupportsCanBeRemoved(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  /// <summary>
  /// Maps null to a zero handle so callers can pass a missing object to native functions.
  /// </summary>
  internal static HandleRef getCPtr(SupportsCanBeRemoved obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanBeRemoved() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock makes the handle check, optional delete and handle reset one step against a
    // concurrent Dispose.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanBeRemoved(swigCPtr);
        }
        // Resetting the handle whether or not the pointer was owned makes every later Dispose a
        // no-op.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanBeRemoved_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeRemoved_first_set(swigCPtr, value);
    } 
  }

  public ICanBeRemoved second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeRemoved_second_get(swigCPtr);
      // Returns null for a zero pointer and otherwise a new wrapper on every read.
      ICanBeRemoved ret = (cPtr == IntPtr.Zero) ? null : new ICanBeRemoved(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeRemoved_second_set(swigCPtr, ICanBeRemoved.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeRemoved_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeRemoved_third_set(swigCPtr, IPrepare.getCPtr(value));
      // Any error left pending by the native setter is thrown here, after the value has been
      // passed.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanBeRemoved_everSupports(swigCPtr);
    return ret;
  }

  public ICanBeRemoved behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeRemoved_behavior(swigCPtr);
    ICanBeRemoved ret = (cPtr == IntPtr.Zero) ? null : new ICanBeRemoved(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeRemoved_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// A null behavior or prepare reaches the native constructor as a zero pointer; the pending check
  /// runs after construction.
  /// </summary>
  public SupportsCanBeRemoved(bool everSupports, ICanBeRemoved behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanBeRemoved__SWIG_0(everSupports, ICanBeRemoved.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanBeRemoved() : this(ZenvoLinPINVOKE.new_SupportsCanBeRemoved__SWIG_1(), true) {
  }

  /// <summary>
  /// Copies from other's handle, sending a zero pointer when other is null, and takes ownership of
  /// the result.
  /// </summary>
  public SupportsCanBeRemoved(SupportsCanBeRemoved other) : this(ZenvoLinPINVOKE.new_SupportsCanBeRemoved__SWIG_2(SupportsCanBeRemoved.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
