/*
 * Wraps a native object that holds a bool, an ICanHaveOwner and an IPrepare, and forwards each
 * property and accessor to ZenvoLinPINVOKE with the stored handle. Returned native pointers are
 * turned into new owning wrappers, or null for zero. The wrapper deletes its native object at most
 * once, on Dispose or finalization, and only if it owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveOwner : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When false, disposal only forgets the pointer and leaves the native object in place.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanHaveOwner(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanHaveOwner obj) {
    // A null argument becomes a zero handle rather than a null reference, so native calls receive
    // a null pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveOwner() {
    // Safety net for wrappers never disposed; Dispose(false) still deletes an owned native object.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // After a first disposal the handle is zero, so later calls skip both the delete and the
      // reset.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanHaveOwner(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveOwner_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveOwner_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanHaveOwner second {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveOwner_second_set(swigCPtr, ICanHaveOwner.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveOwner_second_get(swigCPtr);
      // The zero check keeps a null native pointer from being wrapped. Non-null results are owned
      // by the returned wrapper.
      ICanHaveOwner ret = (temp == IntPtr.Zero) ? null : new ICanHaveOwner(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveOwner_third_set(swigCPtr, IPrepare.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveOwner_third_get(swigCPtr);
      IPrepare ret = (temp == IntPtr.Zero) ? null : new IPrepare(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanHaveOwner_everSupports(swigCPtr);
    return ret;
  }

  public ICanHaveOwner behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveOwner_behavior(swigCPtr);
    // Returns null for a zero pointer, otherwise a wrapper that deletes the pointer when disposed.
    // No pending-exception check follows.
    ICanHaveOwner ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveOwner(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveOwner_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Builds the native object from the three values with this wrapper as owner. Null wrappers for
  /// behavior or prepare are passed as zero handles.
  /// </summary>
  public SupportsCanHaveOwner(bool everSupports, ICanHaveOwner behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanHaveOwner__SWIG_0(everSupports, ICanHaveOwner.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanHaveOwner() : this(ZenvoLinPINVOKE.new_SupportsCanHaveOwner__SWIG_1(), true) {
  }

  public SupportsCanHaveOwner(SupportsCanHaveOwner other) : this(ZenvoLinPINVOKE.new_SupportsCanHaveOwner__SWIG_2(SupportsCanHaveOwner.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
