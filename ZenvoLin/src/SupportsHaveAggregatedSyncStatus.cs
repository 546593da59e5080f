/*
 * Wraps a native object made of a bool, an IHaveAggregatedSyncStatus and an IPrepare in a
 * disposable .NET class. Each member passes the held handle to a ZenvoLinPINVOKE entry point, and
 * object results come back as new wrappers that own their pointer. A native error recorded as
 * pending during a call is rethrown here once the call returns.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHaveAggregatedSyncStatus : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper; HandleRef keeps the wrapper reachable until each
  /// native call that receives it has returned.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; the public constructors pass true, while
  /// the internal one takes the caller's choice.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsHaveAggregatedSyncStatus(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer instead of this
  /// method dereferencing null.
  /// </summary>
  internal static HandleRef getCPtr(SupportsHaveAggregatedSyncStatus obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsHaveAggregatedSyncStatus() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete and followed by zeroing the handle, so a repeated Dispose
          // finds a zero handle and frees nothing twice.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHaveAggregatedSyncStatus(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_first_get(swigCPtr);
      return ret;
    } 
  }

  public IHaveAggregatedSyncStatus second {
    set {
      ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_second_set(swigCPtr, IHaveAggregatedSyncStatus.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_second_get(swigCPtr);
      // A zero pointer becomes null; otherwise the new wrapper is marked as owner, so disposing it
      // calls the native delete on that pointer.
      IHaveAggregatedSyncStatus ret = (cPtr == IntPtr.Zero) ? null : new IHaveAggregatedSyncStatus(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_everSupports(swigCPtr);
    return ret;
  }

  public IHaveAggregatedSyncStatus behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_behavior(swigCPtr);
    IHaveAggregatedSyncStatus ret = (cPtr == IntPtr.Zero) ? null : new IHaveAggregatedSyncStatus(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveAggregatedSyncStatus_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Builds the native object from the three values and owns it; null arguments travel as zero
  /// handles, and a native error is rethrown after construction.
  /// </summary>
  public SupportsHaveAggregatedSyncStatus(bool everSupports, IHaveAggregatedSyncStatus behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHaveAggregatedSyncStatus__SWIG_0(everSupports, IHaveAggregatedSyncStatus.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsHaveAggregatedSyncStatus() : this(ZenvoLinPINVOKE.new_SupportsHaveAggregatedSyncStatus__SWIG_1(), true) {
  }

  public SupportsHaveAggregatedSyncStatus(SupportsHaveAggregatedSyncStatus other) : this(ZenvoLinPINVOKE.new_SupportsHaveAggregatedSyncStatus__SWIG_2(SupportsHaveAggregatedSyncStatus.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
