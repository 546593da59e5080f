/*
 * Gives managed code access to a native record made of a flag, an ICanHaveUserModificationStats
 * behavior and an IPrepare, forwarding every read, write and construction to ZenvoLinPINVOKE. The
 * native pointer lives in a HandleRef next to an ownership flag, and Dispose or the finalizer
 * deletes the native object only when that flag is set. Getters that return objects wrap a
 * non-zero pointer in a new owning wrapper and turn a zero pointer into null.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveUserModificationStats : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the length of each native call, so the finalizer
  /// cannot delete the object mid-call; after Dispose it holds a zero pointer.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanHaveUserModificationStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so native calls receive a null pointer instead of
  /// failing here.
  /// </summary>
  internal static HandleRef getCPtr(SupportsCanHaveUserModificationStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveUserModificationStats() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Example: an owning wrapper's first Dispose clears the flag, deletes the native object and
      // zeroes the handle; a second Dispose sees the zero handle and does nothing.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanHaveUserModificationStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanHaveUserModificationStats second {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_second_set(swigCPtr, ICanHaveUserModificationStats.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_second_get(swigCPtr);
      // The result is marked as owning, so disposing or finalizing it calls the native delete for
      // that pointer.
      ICanHaveUserModificationStats ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveUserModificationStats(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_everSupports(swigCPtr);
    return ret;
  }

  public ICanHaveUserModificationStats behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_behavior(swigCPtr);
    ICanHaveUserModificationStats ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveUserModificationStats(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveUserModificationStats_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanHaveUserModificationStats(bool everSupports, ICanHaveUserModificationStats behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanHaveUserModificationStats__SWIG_0(everSupports, ICanHaveUserModificationStats.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    // An exception recorded by the native constructor is rethrown here, after the managed wrapper
    // has been built.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanHaveUserModificationStats() : this(ZenvoLinPINVOKE.new_SupportsCanHaveUserModificationStats__SWIG_1(), true) {
  }

  public SupportsCanHaveUserModificationStats(SupportsCanHaveUserModificationStats other) : this(ZenvoLinPINVOKE.new_SupportsCanHaveUserModificationStats__SWIG_2(SupportsCanHaveUserModificationStats.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
