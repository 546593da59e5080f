/*
 * Wraps a native record holding a boolean flag, a SWIGTYPE_p_Galsarel__Sync__ICanSetQuery behavior
 * and an IPrepare step. Access goes through a HandleRef passed to ZenvoLinPINVOKE on every call.
 * Pointers returned by native code are wrapped anew each time, or become null when zero. The
 * public constructors give this wrapper ownership of the native object. Dispose or the finalizer
 * deletes that object at most once and then zeroes the handle.
 */
namespace ZenvoLin {

using global::System;
using global::System.Runtime.InteropServices;

public class SupportsCanSetQuery : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When set, Dispose deletes the native object; otherwise it only discards the pointer.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanSetQuery(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanSetQuery obj) {
    // A null argument produces a zero pointer for native calls.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanSetQuery() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The handle check makes repeat calls harmless, and clearing the flag before delete rules out
    // a second free. Wrappers that do not own their object only lose their handle.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanSetQuery(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanSetQuery_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanSetQuery_first_get(swigCPtr);
      return ret;
    } 
  }

  public SWIGTYPE_p_Galsarel__Sync__ICanSetQuery second {
    set {
      ZenvoLinPINVOKE.SupportsCanSetQuery_second_set(swigCPtr, SWIGTYPE_p_Galsarel__Sync__ICanSetQuery.getCPtr(value));
      // The value's pointer is obtained through its own getCPtr, so null stores a zero pointer;
      // native errors are rethrown afterwards.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetQuery_second_get(swigCPtr);
      // A zero pointer becomes null; otherwise each read gives a new owning wrapper.
      SWIGTYPE_p_Galsarel__Sync__ICanSetQuery ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__ICanSetQuery(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanSetQuery_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetQuery_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanSetQuery_everSupports(swigCPtr);
    return ret;
  }

  public SWIGTYPE_p_Galsarel__Sync__ICanSetQuery behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetQuery_behavior(swigCPtr);
    // Wraps the returned pointer with ownership but skips the pending-exception check done by the
    // property getters.
    SWIGTYPE_p_Galsarel__Sync__ICanSetQuery ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__ICanSetQuery(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetQuery_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare reach the native constructor as zero pointers, and any native error
  /// is thrown here.
  /// </summary>
  public SupportsCanSetQuery(bool everSupports, SWIGTYPE_p_Galsarel__Sync__ICanSetQuery behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanSetQuery__SWIG_0(everSupports, SWIGTYPE_p_Galsarel__Sync__ICanSetQuery.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanSetQuery() : this(ZenvoLinPINVOKE.new_SupportsCanSetQuery__SWIG_1(), true) {
  }

  /// <summary>
  /// Copies other into a new owned native object; a null other sends a zero pointer.
  /// </summary>
  public SupportsCanSetQuery(SupportsCanSetQuery other) : this(ZenvoLinPINVOKE.new_SupportsCanSetQuery__SWIG_2(SupportsCanSetQuery.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
