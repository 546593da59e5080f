/*
 * Wraps a native record holding a boolean flag, an ICanRename behavior and an IPrepare step, all
 * reached through one HandleRef. Each accessor calls a matching ZenvoLinPINVOKE function and turns
 * a returned pointer into a new owning wrapper, or null. Memory allocated by the public
 * constructors belongs to this wrapper. Dispose or the finalizer releases it once and leaves the
 * handle zero.
 */
namespace ZenvoLin {

using global::System;
using global::System.Runtime.InteropServices;

public class SupportsCanRename : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// If false, disposal only clears the handle and leaves the native object alive.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanRename(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanRename obj) {
    // A null wrapper becomes a zero pointer, so native code sees a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanRename() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Under the lock, an owned object is deleted after its flag is cleared, then the handle is
    // zeroed. A later call finds a zero handle and skips all of this.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanRename(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanRename_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanRename_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanRename second {
    set {
      ZenvoLinPINVOKE.SupportsCanRename_second_set(swigCPtr, ICanRename.getCPtr(value));
      // Any exception recorded by native code during the set is rethrown here.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRename_second_get(swigCPtr);
      ICanRename ret = (cPtr == IntPtr.Zero) ? null : new ICanRename(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanRename_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRename_third_get(swigCPtr);
      // Each get returns a new owning IPrepare wrapper, or null for a zero pointer.
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanRename_everSupports(swigCPtr);
    return ret;
  }

  public ICanRename behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRename_behavior(swigCPtr);
    // Same wrapping as the getter, but without checking for a pending native exception.
    ICanRename ret = (cPtr == IntPtr.Zero) ? null : new ICanRename(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRename_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null arguments become zero pointers through getCPtr before the native constructor runs.
  /// </summary>
  public SupportsCanRename(bool everSupports, ICanRename behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanRename__SWIG_0(everSupports, ICanRename.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanRename() : this(ZenvoLinPINVOKE.new_SupportsCanRename__SWIG_1(), true) {
  }

  /// <summary>
  /// Copies other into a new native object owned by this wrapper; a null other passes a zero
  /// pointer.
  /// </summary>
  public SupportsCanRename(SupportsCanRename other) : this(ZenvoLinPINVOKE.new_SupportsCanRename__SWIG_2(SupportsCanRename.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
