/*
 * Wraps a native object that holds a bool, an ICanHaveModificationStats and an IPrepare, with
 * every read and write going through ZenvoLinPINVOKE on the stored handle. Accessors that return
 * objects wrap the returned pointer in a new owning wrapper, or return null for a zero pointer.
 * Object-valued setters, getters and two of the constructors check SWIGPendingException, so native
 * errors surface as managed exceptions. Disposing releases the native object once, and only when
 * this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveModificationStats : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose calls delete_SupportsCanHaveModificationStats; it is set once at
  /// construction and cleared on disposal.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanHaveModificationStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanHaveModificationStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveModificationStats() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking on this serializes Dispose with the finalizer, so the ownership flag and handle are
    // read and reset together.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanHaveModificationStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    // Unlike the object-valued setters, this bool setter does no pending-exception check.
    set {
      ZenvoLinPINVOKE.SupportsCanHaveModificationStats_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveModificationStats_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanHaveModificationStats second {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveModificationStats_second_set(swigCPtr, ICanHaveModificationStats.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveModificationStats_second_get(swigCPtr);
      ICanHaveModificationStats ret = (temp == IntPtr.Zero) ? null : new ICanHaveModificationStats(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveModificationStats_third_set(swigCPtr, IPrepare.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // A zero pointer becomes null. Any other pointer gets a new wrapper that will delete it on
      // Dispose.
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveModificationStats_third_get(swigCPtr);
      IPrepare ret = (temp == IntPtr.Zero) ? null : new IPrepare(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    // A direct native read with no pending-exception check.
    bool ret = ZenvoLinPINVOKE.SupportsCanHaveModificationStats_everSupports(swigCPtr);
    return ret;
  }

  public ICanHaveModificationStats behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveModificationStats_behavior(swigCPtr);
    ICanHaveModificationStats ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveModificationStats(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveModificationStats_prepare(swigCPtr);
    // The same null-or-owning-wrapper conversion as the third getter, but with no
    // pending-exception check afterwards.
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanHaveModificationStats(bool everSupports, ICanHaveModificationStats behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanHaveModificationStats__SWIG_0(everSupports, ICanHaveModificationStats.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Default native construction. No pending-exception check follows, unlike the other two public
  /// constructors.
  /// </summary>
  public SupportsCanHaveModificationStats() : this(ZenvoLinPINVOKE.new_SupportsCanHaveModificationStats__SWIG_1(), true) {
  }

  public SupportsCanHaveModificationStats(SupportsCanHaveModificationStats other) : this(ZenvoLinPINVOKE.new_SupportsCanHaveModificationStats__SWIG_2(SupportsCanHaveModificationStats.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
