/*
 * Holds a native object made of a bool, an IHaveMetaData and an IPrepare, reached through
 * ZenvoLinPINVOKE calls keyed by the stored handle. Ownership decides whether Dispose or the
 * finalizer deletes the native side. Object getters return fresh owning wrappers, and native
 * errors are rethrown after the calls that check for them.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHaveMetaData : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsHaveMetaData(IntPtr cPtr, bool cMemoryOwn) {
    // Used when native code already returned the pointer; cMemoryOwn false lets the wrapper view
    // an object whose lifetime is managed elsewhere.
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsHaveMetaData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsHaveMetaData() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serialises Dispose calls, so two concurrent callers cannot both see a nonzero
    // handle and delete it.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHaveMetaData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsHaveMetaData_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHaveMetaData_first_get(swigCPtr);
      return ret;
    } 
  }

  public IHaveMetaData second {
    set {
      ZenvoLinPINVOKE.SupportsHaveMetaData_second_set(swigCPtr, IHaveMetaData.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveMetaData_second_get(swigCPtr);
      IHaveMetaData ret = (cPtr == IntPtr.Zero) ? null : new IHaveMetaData(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsHaveMetaData_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveMetaData_third_get(swigCPtr);
      // Null when native returns a zero pointer, else an owning wrapper; a pending native error is
      // rethrown before the wrapper is returned.
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHaveMetaData_everSupports(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Returns null for a zero pointer; a non-null result owns its pointer and should be disposed by
  /// the caller.
  /// </summary>
  public IHaveMetaData behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveMetaData_behavior(swigCPtr);
    IHaveMetaData ret = (cPtr == IntPtr.Zero) ? null : new IHaveMetaData(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveMetaData_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsHaveMetaData(bool everSupports, IHaveMetaData behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHaveMetaData__SWIG_0(everSupports, IHaveMetaData.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Default native construction; the new object is owned, so disposing this wrapper deletes it.
  /// </summary>
  public SupportsHaveMetaData() : this(ZenvoLinPINVOKE.new_SupportsHaveMetaData__SWIG_1(), true) {
  }

  /// <summary>
  /// Copy construction runs in native code from other's handle; a null other becomes a zero handle.
  /// </summary>
  public SupportsHaveMetaData(SupportsHaveMetaData other) : this(ZenvoLinPINVOKE.new_SupportsHaveMetaData__SWIG_2(SupportsHaveMetaData.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
