/*
 * Gives C# access to a native object whose boolean and two object slots are read and written
 * through ZenvoLinPINVOKE functions keyed by the stored handle. Object results are wrapped in new
 * C# objects, or returned as null for a zero pointer. The object-slot accessors rethrow any
 * exception the native side left pending. Dispose and the finalizer share one locked path that
 * deletes the native object only when owned and then zeroes the handle.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanAddPoliciesTo : IDisposable {
  internal SupportsCanAddPoliciesTo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // Wrappers built here with cMemoryOwn false never delete the pointer; only the public
    // constructors, which pass true, give full ownership.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  internal static HandleRef getCPtr(SupportsCanAddPoliciesTo obj) {
    // Lets other wrappers pass this object to native calls; null maps to a zero handle instead of
    // failing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanAddPoliciesTo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking on the wrapper serializes a Dispose call with the finalizer path so the handle check
    // and reset happen as one step.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanAddPoliciesTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_first_set(swigCPtr, value);
    } 
  }

  public ICanAddPoliciesTo second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_second_get(swigCPtr);
      // A zero pointer becomes null; any other pointer gets a fresh wrapper on each read.
      ICanAddPoliciesTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddPoliciesTo(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_second_set(swigCPtr, ICanAddPoliciesTo.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      // The pending check follows the wrapper creation, so on a native error the just-built
      // wrapper is dropped and the exception is thrown instead.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_everSupports(swigCPtr);
    return ret;
  }

  public ICanAddPoliciesTo behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_behavior(swigCPtr);
    ICanAddPoliciesTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddPoliciesTo(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddPoliciesTo_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare is passed on as a zero pointer; the pending exception is checked
  /// after this wrapper has taken the returned pointer.
  /// </summary>
  public SupportsCanAddPoliciesTo(bool everSupports, ICanAddPoliciesTo behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanAddPoliciesTo__SWIG_0(everSupports, ICanAddPoliciesTo.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanAddPoliciesTo() : this(ZenvoLinPINVOKE.new_SupportsCanAddPoliciesTo__SWIG_1(), true) {
  }

  /// <summary>
  /// Builds a new owned native object from other's handle; null other is sent as a zero pointer.
  /// </summary>
  public SupportsCanAddPoliciesTo(SupportsCanAddPoliciesTo other) : this(ZenvoLinPINVOKE.new_SupportsCanAddPoliciesTo__SWIG_2(SupportsCanAddPoliciesTo.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
