/*
 * Wraps a native object made of a bool, an IHaveSyncStatus and an IPrepare, handing its handle to
 * ZenvoLinPINVOKE for every read, write and construction. The ownership flag decides whether
 * Dispose or the finalizer deletes the native side, and the lock keeps that delete from happening
 * twice. Object getters create new owning wrappers around the returned pointers.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHaveSyncStatus : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsHaveSyncStatus(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // Ownership is stored before the handle; with cMemoryOwn false, disposing only forgets the
    // pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsHaveSyncStatus obj) {
    // Lets native calls accept null wrappers: null maps to a zero handle instead of being
    // dereferenced.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsHaveSyncStatus() {
    // Runs only if Dispose was not called, freeing an owned native object during garbage
    // collection.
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
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHaveSyncStatus(swigCPtr);
        }
        // Cleared for owning and non-owning wrappers alike, so no later call can reach the old
        // native pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsHaveSyncStatus_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHaveSyncStatus_first_get(swigCPtr);
      return ret;
    } 
  }

  public IHaveSyncStatus second {
    set {
      ZenvoLinPINVOKE.SupportsHaveSyncStatus_second_set(swigCPtr, IHaveSyncStatus.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveSyncStatus_second_get(swigCPtr);
      // Null for a zero pointer; otherwise the result owns its pointer, and a pending native error
      // is rethrown before it is returned.
      IHaveSyncStatus ret = (cPtr == IntPtr.Zero) ? null : new IHaveSyncStatus(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsHaveSyncStatus_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveSyncStatus_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHaveSyncStatus_everSupports(swigCPtr);
    return ret;
  }

  public IHaveSyncStatus behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveSyncStatus_behavior(swigCPtr);
    // Each call yields a new owning wrapper or null, so callers should dispose what they receive.
    IHaveSyncStatus ret = (cPtr == IntPtr.Zero) ? null : new IHaveSyncStatus(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveSyncStatus_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsHaveSyncStatus(bool everSupports, IHaveSyncStatus behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHaveSyncStatus__SWIG_0(everSupports, IHaveSyncStatus.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsHaveSyncStatus() : this(ZenvoLinPINVOKE.new_SupportsHaveSyncStatus__SWIG_1(), true) {
  }

  /// <summary>
  /// Copies through native code from other's handle into a new owned object; null other travels as
  /// a zero handle.
  /// </summary>
  public SupportsHaveSyncStatus(SupportsHaveSyncStatus other) : this(ZenvoLinPINVOKE.new_SupportsHaveSyncStatus__SWIG_2(SupportsHaveSyncStatus.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
