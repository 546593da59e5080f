/*
 * Gives managed access to a native bool, ICanHaveChildren and IPrepare triple stored behind one
 * pointer. Properties read and write the three parts, and three methods return the same kinds of
 * values. Public constructors create and own the native object, and the locked Dispose path,
 * shared with the finalizer, deletes it no more than once. Object-valued results are new wrappers
 * each time. Most calls that pass or return wrappers check SWIGPendingException to rethrow native
 * errors.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveChildren : IDisposable {
  /// <summary>
  /// Holds the native pointer together with this wrapper, so the wrapper cannot be collected during
  /// a native call; it becomes zero after cleanup.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True for objects made by the public constructors, which makes Dispose delete the native
  /// object.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanHaveChildren(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanHaveChildren obj) {
    // Null becomes a zero pointer, so a setter given null forwards a null native pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveChildren() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Example: an explicit Dispose on an owning wrapper deletes the object and zeroes the handle.
    // The finalizer is already suppressed, and any further Dispose finds zero and returns at once.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanHaveChildren(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveChildren_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveChildren_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanHaveChildren second {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveChildren_second_set(swigCPtr, ICanHaveChildren.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveChildren_second_get(swigCPtr);
      // The result is a new wrapper per read, created with ownership true, or null when the
      // pointer is zero.
      ICanHaveChildren ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveChildren(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveChildren_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveChildren_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    // Reads the flag through the native method, without a pending-exception check.
    bool ret = ZenvoLinPINVOKE.SupportsCanHaveChildren_everSupports(swigCPtr);
    return ret;
  }

  public ICanHaveChildren behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveChildren_behavior(swigCPtr);
    ICanHaveChildren ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveChildren(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveChildren_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare is sent as a zero pointer. The pending check runs once the wrapper
  /// owns the created native object.
  /// </summary>
  public SupportsCanHaveChildren(bool everSupports, ICanHaveChildren behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanHaveChildren__SWIG_0(everSupports, ICanHaveChildren.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanHaveChildren() : this(ZenvoLinPINVOKE.new_SupportsCanHaveChildren__SWIG_1(), true) {
  }

  /// <summary>
  /// A null other passes zero to the native copy constructor; the new wrapper owns the copy.
  /// </summary>
  public SupportsCanHaveChildren(SupportsCanHaveChildren other) : this(ZenvoLinPINVOKE.new_SupportsCanHaveChildren__SWIG_2(SupportsCanHaveChildren.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
