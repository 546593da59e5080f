/*
 * Wraps a native object that holds a bool, an ICanHaveSyncToken and an IPrepare, reached only
 * through ZenvoLinPINVOKE calls on the stored handle. Object-valued reads return new owning
 * wrappers, or null for a zero pointer, and object-valued writes send a zero handle for null.
 * Native errors recorded during sets, gets and construction are rethrown as managed exceptions.
 * The native object is deleted once, on Dispose or finalization, and only if this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveSyncToken : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper is responsible for deleting the native object.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanHaveSyncToken(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanHaveSyncToken obj) {
    // Lets native calls take a null wrapper: it becomes a zero handle instead of throwing on a
    // null reference.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveSyncToken() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Without this, the finalizer would later run Dispose(false) again. That call would be
    // harmless but wasted once the handle is zero.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanHaveSyncToken(swigCPtr);
        }
        // Reset even when not owned, so a disposed wrapper never passes its old pointer to native
        // code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveSyncToken_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveSyncToken_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanHaveSyncToken second {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveSyncToken_second_set(swigCPtr, ICanHaveSyncToken.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveSyncToken_second_get(swigCPtr);
      // Each read builds a separate owning wrapper around the returned pointer.
      ICanHaveSyncToken ret = (temp == IntPtr.Zero) ? null : new ICanHaveSyncToken(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      // The pending-exception check after the call turns a native failure in the set into a
      // managed exception.
      ZenvoLinPINVOKE.SupportsCanHaveSyncToken_third_set(swigCPtr, IPrepare.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveSyncToken_third_get(swigCPtr);
      IPrepare ret = (temp == IntPtr.Zero) ? null : new IPrepare(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanHaveSyncToken_everSupports(swigCPtr);
    return ret;
  }

  public ICanHaveSyncToken behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveSyncToken_behavior(swigCPtr);
    // A zero pointer gives null. Otherwise the caller receives an owning wrapper and should
    // dispose it.
    ICanHaveSyncToken ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveSyncToken(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveSyncToken_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanHaveSyncToken(bool everSupports, ICanHaveSyncToken behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanHaveSyncToken__SWIG_0(everSupports, ICanHaveSyncToken.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanHaveSyncToken() : this(ZenvoLinPINVOKE.new_SupportsCanHaveSyncToken__SWIG_1(), true) {
  }

  /// <summary>
  /// A null other reaches native code as a zero handle. Any native error it causes is rethrown
  /// after the new wrapper has been created as owner.
  /// </summary>
  public SupportsCanHaveSyncToken(SupportsCanHaveSyncToken other) : this(ZenvoLinPINVOKE.new_SupportsCanHaveSyncToken__SWIG_2(SupportsCanHaveSyncToken.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
