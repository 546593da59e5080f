/*
 * Wraps a native object that holds a bool, an ICanBeShared and an IPrepare, and is reached through
 * a native pointer. Every property and method passes that pointer to a ZenvoLinPINVOKE entry
 * point. The public constructors create the native object and mark this wrapper as its owner.
 * Dispose or the finalizer deletes the object once and then zeroes the pointer. Object-valued
 * results come back as new wrappers, and calls that take or return wrappers rethrow any native
 * error through SWIGPendingException afterwards.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanBeShared : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper, so the wrapper stays reachable while a native call
  /// that uses it is still running; it is zero after disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, disposal deletes the native object; the internal constructor can pass false for a
  /// pointer whose memory this wrapper must not free.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanBeShared(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanBeShared obj) {
    // A null wrapper becomes a zero pointer, so null reaches native code as a null pointer instead
    // of failing here.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanBeShared() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock and the order of steps make deletion happen once. On the first call the handle is
    // nonzero and the wrapper owns it, so it clears the flag, deletes and zeroes the handle. A
    // second call sees a zero handle and does nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanBeShared(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanBeShared_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanBeShared_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanBeShared second {
    set {
      ZenvoLinPINVOKE.SupportsCanBeShared_second_set(swigCPtr, ICanBeShared.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeShared_second_get(swigCPtr);
      // Each read builds a new wrapper with the ownership flag set to true, or returns null for a
      // zero pointer; the pending native error is checked only after wrapping.
      ICanBeShared ret = (cPtr == IntPtr.Zero) ? null : new ICanBeShared(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanBeShared_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeShared_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanBeShared_everSupports(swigCPtr);
    return ret;
  }

  public ICanBeShared behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeShared_behavior(swigCPtr);
    ICanBeShared ret = (cPtr == IntPtr.Zero) ? null : new ICanBeShared(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeShared_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null arguments go to native code as zero pointers. The wrapper already owns the new native
  /// object when the pending-error check throws.
  /// </summary>
  public SupportsCanBeShared(bool everSupports, ICanBeShared behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanBeShared__SWIG_0(everSupports, ICanBeShared.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanBeShared() : this(ZenvoLinPINVOKE.new_SupportsCanBeShared__SWIG_1(), true) {
  }

  public SupportsCanBeShared(SupportsCanBeShared other) : this(ZenvoLinPINVOKE.new_SupportsCanBeShared__SWIG_2(SupportsCanBeShared.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
