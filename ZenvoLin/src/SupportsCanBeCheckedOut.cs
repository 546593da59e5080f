/*
 * Exposes a native object through ZenvoLinPINVOKE calls that take the stored handle: a boolean
 * slot, two object slots, and everSupports, behavior and prepare methods that read them. Returned
 * pointers are wrapped in new C# objects, with a zero pointer turned into null. An ownership flag,
 * cleared under a lock, makes sure Dispose or the finalizer deletes an owned native object no more
 * than once.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanBeCheckedOut : IDisposable {
  internal SupportsCanBeCheckedOut(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // The HandleRef ties the pointer to this wrapper so the wrapper is not collected while a
    // native call is in progress with the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  internal static HandleRef getCPtr(SupportsCanBeCheckedOut obj) {
    // Returns a zero handle for null, which lets setters and constructors forward a missing object
    // as a zero pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanBeCheckedOut() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // Once the handle is zero this check fails, so repeated Dispose calls and a later finalizer
      // do nothing.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          // Reached only when this wrapper owns the pointer; a borrowed pointer is released by
          // zeroing the handle without a delete.
          ZenvoLinPINVOKE.delete_SupportsCanBeCheckedOut(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanBeCheckedOut_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeCheckedOut_first_set(swigCPtr, value);
    } 
  }

  public ICanBeCheckedOut second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeCheckedOut_second_get(swigCPtr);
      // Every read returns a new wrapper, so reference equality between two reads of this property
      // does not hold.
      ICanBeCheckedOut ret = (cPtr == IntPtr.Zero) ? null : new ICanBeCheckedOut(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeCheckedOut_second_set(swigCPtr, ICanBeCheckedOut.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeCheckedOut_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      // getCPtr turns a null value into a zero pointer, so assigning null reaches the native
      // setter rather than failing in C#.
      ZenvoLinPINVOKE.SupportsCanBeCheckedOut_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanBeCheckedOut_everSupports(swigCPtr);
    return ret;
  }

  public ICanBeCheckedOut behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeCheckedOut_behavior(swigCPtr);
    // A zero result yields null; otherwise a new wrapper is built on each call.
    ICanBeCheckedOut ret = (cPtr == IntPtr.Zero) ? null : new ICanBeCheckedOut(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeCheckedOut_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanBeCheckedOut(bool everSupports, ICanBeCheckedOut behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanBeCheckedOut__SWIG_0(everSupports, ICanBeCheckedOut.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanBeCheckedOut() : this(ZenvoLinPINVOKE.new_SupportsCanBeCheckedOut__SWIG_1(), true) {
  }

  /// <summary>
  /// A null other is forwarded as a zero pointer; the resulting native pointer is owned by the new
  /// wrapper.
  /// </summary>
  public SupportsCanBeCheckedOut(SupportsCanBeCheckedOut other) : this(ZenvoLinPINVOKE.new_SupportsCanBeCheckedOut__SWIG_2(SupportsCanBeCheckedOut.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
