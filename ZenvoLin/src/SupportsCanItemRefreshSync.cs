/*
 * Wraps a native structure holding a flag, an ICanItemRefreshSync behavior and an IPrepare, with
 * each property, method and constructor making one call through ZenvoLinPINVOKE. Ownership of the
 * native memory is tracked per instance: the public constructors always take ownership, while the
 * internal constructor lets the caller decide. Object results come back as fresh wrappers, or null
 * when the native pointer is zero.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanItemRefreshSync : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose calls the native delete; when false, Dispose only forgets the pointer and
  /// the native memory is left to another owner.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanItemRefreshSync(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanItemRefreshSync obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanItemRefreshSync() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The finalizer is suppressed after an explicit Dispose because the native pointer is already
    // released or forgotten.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking serializes concurrent Dispose calls, so only one of them can see a non-zero handle
    // and reach the delete.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanItemRefreshSync(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanItemRefreshSync_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanItemRefreshSync_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanItemRefreshSync second {
    set {
      ZenvoLinPINVOKE.SupportsCanItemRefreshSync_second_set(swigCPtr, ICanItemRefreshSync.getCPtr(value));
      // Setting a null value passes a zero pointer; an exception raised on the native side during
      // the write is rethrown here.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemRefreshSync_second_get(swigCPtr);
      ICanItemRefreshSync ret = (cPtr == IntPtr.Zero) ? null : new ICanItemRefreshSync(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanItemRefreshSync_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemRefreshSync_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanItemRefreshSync_everSupports(swigCPtr);
    return ret;
  }

  public ICanItemRefreshSync behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemRefreshSync_behavior(swigCPtr);
    // A zero pointer maps to null; otherwise the wrapper owns the pointer and deletes it when
    // disposed.
    ICanItemRefreshSync ret = (cPtr == IntPtr.Zero) ? null : new ICanItemRefreshSync(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemRefreshSync_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanItemRefreshSync(bool everSupports, ICanItemRefreshSync behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanItemRefreshSync__SWIG_0(everSupports, ICanItemRefreshSync.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanItemRefreshSync() : this(ZenvoLinPINVOKE.new_SupportsCanItemRefreshSync__SWIG_1(), true) {
  }

  /// <summary>
  /// The copy asks the native side to build a new object from other's pointer; a null other arrives
  /// there as a zero pointer.
  /// </summary>
  public SupportsCanItemRefreshSync(SupportsCanItemRefreshSync other) : this(ZenvoLinPINVOKE.new_SupportsCanItemRefreshSync__SWIG_2(SupportsCanItemRefreshSync.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
