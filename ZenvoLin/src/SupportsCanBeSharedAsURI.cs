/*
 * Manages the lifetime of a native object that pairs a bool with an ICanBeSharedAsURI and an
 * IPrepare, and gives typed access to those parts. All state lives on the native side behind
 * swigCPtr, and each member forwards that pointer to a ZenvoLinPINVOKE call. Objects built through
 * the public constructors own their native memory and free it once, on Dispose or finalization.
 * Setters and constructors that take wrappers, and property getters, check SWIGPendingException
 * after the native call, so native failures surface as managed exceptions.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanBeSharedAsURI : IDisposable {
  /// <summary>
  /// The native address with this wrapper as its holder, which keeps the wrapper alive during
  /// P/Invoke calls. It is reset to zero once disposed, and any later call then passes a zero
  /// pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native object. It is protected, so subclasses can read or
  /// change it.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanBeSharedAsURI(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanBeSharedAsURI obj) {
    // A null argument yields a zero pointer instead of a NullReferenceException, so setters and
    // constructors can forward null to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanBeSharedAsURI() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The flag is set to false before the native delete, and the handle is zeroed after it. A
    // repeated Dispose, or the finalizer after an explicit Dispose, then finds a zero handle and
    // skips deletion.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanBeSharedAsURI(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanBeSharedAsURI second {
    set {
      ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_second_set(swigCPtr, ICanBeSharedAsURI.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_second_get(swigCPtr);
      // A fresh wrapper is created on every read and is flagged as owner, so two reads give two
      // distinct managed objects for whatever pointers the native side returns.
      ICanBeSharedAsURI ret = (cPtr == IntPtr.Zero) ? null : new ICanBeSharedAsURI(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Unlike the property getters, this method and the two after it do not check for a pending
  /// native exception.
  /// </summary>
  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_everSupports(swigCPtr);
    return ret;
  }

  public ICanBeSharedAsURI behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_behavior(swigCPtr);
    ICanBeSharedAsURI ret = (cPtr == IntPtr.Zero) ? null : new ICanBeSharedAsURI(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeSharedAsURI_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// The behavior and prepare arguments are forwarded as pointers, with null as zero. The check
  /// runs after the wrapper already holds and owns the native pointer.
  /// </summary>
  public SupportsCanBeSharedAsURI(bool everSupports, ICanBeSharedAsURI behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanBeSharedAsURI__SWIG_0(everSupports, ICanBeSharedAsURI.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanBeSharedAsURI() : this(ZenvoLinPINVOKE.new_SupportsCanBeSharedAsURI__SWIG_1(), true) {
  }

  /// <summary>
  /// Copy construction passes the other wrapper's pointer, or zero when other is null, and owns the
  /// resulting native object.
  /// </summary>
  public SupportsCanBeSharedAsURI(SupportsCanBeSharedAsURI other) : this(ZenvoLinPINVOKE.new_SupportsCanBeSharedAsURI__SWIG_2(SupportsCanBeSharedAsURI.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
