/*
 * Manages a native record of a boolean flag, an ICanRemovePoliciesFrom behavior and an IPrepare
 * step through a HandleRef. Property accessors and methods forward the handle to ZenvoLinPINVOKE
 * functions. Pointer results are wrapped fresh on each call, with ownership. The three public
 * constructors create native objects owned by this wrapper. Dispose(bool) frees an owned object
 * under a lock and then zeroes the handle.
 */
namespace ZenvoLin {

using global::System;
using global::System.Runtime.InteropServices;

public class SupportsCanRemovePoliciesFrom : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True means this wrapper must delete the native object when disposed.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanRemovePoliciesFrom(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // The handle references this wrapper so the garbage collector keeps it alive during native
    // calls using cPtr.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanRemovePoliciesFrom obj) {
    // Lets callers pass a null wrapper; the native side then receives a zero pointer.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanRemovePoliciesFrom() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Stops the finalizer from calling Dispose(false) again after the native object is already
    // gone.
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Checking the handle first makes any second Dispose a no-op; clearing the flag before delete
    // prevents a double free.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanRemovePoliciesFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanRemovePoliciesFrom second {
    set {
      ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_second_set(swigCPtr, ICanRemovePoliciesFrom.getCPtr(value));
      // Pending native exceptions are thrown only after the native set call has finished.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_second_get(swigCPtr);
      ICanRemovePoliciesFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemovePoliciesFrom(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_third_get(swigCPtr);
      // A zero pointer returns null; otherwise the new owning wrapper frees the pointed-to native
      // object when disposed.
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_everSupports(swigCPtr);
    return ret;
  }

  public ICanRemovePoliciesFrom behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_behavior(swigCPtr);
    // Every call returns a separate wrapper object for the pointer; this method performs no
    // pending-exception check.
    ICanRemovePoliciesFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemovePoliciesFrom(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemovePoliciesFrom_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// The native constructor receives zero pointers for null behavior or prepare, and any error it
  /// records is thrown here.
  /// </summary>
  public SupportsCanRemovePoliciesFrom(bool everSupports, ICanRemovePoliciesFrom behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanRemovePoliciesFrom__SWIG_0(everSupports, ICanRemovePoliciesFrom.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Creates a default native object through the parameterless native constructor, owned by this
  /// wrapper.
  /// </summary>
  public SupportsCanRemovePoliciesFrom() : this(ZenvoLinPINVOKE.new_SupportsCanRemovePoliciesFrom__SWIG_1(), true) {
  }

  /// <summary>
  /// A null other is sent to the native copy constructor as a zero pointer.
  /// </summary>
  public SupportsCanRemovePoliciesFrom(SupportsCanRemovePoliciesFrom other) : this(ZenvoLinPINVOKE.new_SupportsCanRemovePoliciesFrom__SWIG_2(SupportsCanRemovePoliciesFrom.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
