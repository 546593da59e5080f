/*
 * Wraps a native object holding a support flag, an IHaveTempId behavior and an IPrepare, reached
 * through pass-through properties and accessor methods that each call ZenvoLinPINVOKE with the
 * stored handle. The public constructors create the native object and mark this wrapper as its
 * owner, so Dispose or the finalizer deletes it at most once. Internal construction can instead
 * wrap a pointer without owning it. Calls that pass or return wrapper objects check for a pending
 * native exception afterwards and rethrow it in C#.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHaveTempId : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object; it is cleared before deletion so a
  /// repeated Dispose cannot delete twice.
  /// </summary>
  protected bool swigCMemOwn;
  
  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native object; passing this to HandleRef keeps
  /// the wrapper reachable while a native call uses the pointer.
  /// </summary>
  internal SupportsHaveTempId(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for null, so a null argument reaches native code as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(SupportsHaveTempId obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// If Dispose was never called, the native object is still deleted here, on the finalizer thread.
  /// </summary>
  ~SupportsHaveTempId() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The native object has already been released, so the finalizer is no longer needed.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Serializes Dispose calls so the ownership check, the delete and the handle reset happen as
    // one step.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHaveTempId(swigCPtr);
        }
        // Zeroing the handle makes later Dispose calls do nothing; a wrapper built with cMemoryOwn
        // false reaches this line without deleting anything.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHaveTempId_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsHaveTempId_first_set(swigCPtr, value);
    } 
  }

  public IHaveTempId second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveTempId_second_get(swigCPtr);
      // Each read wraps the returned pointer in a new IHaveTempId object; a zero pointer yields
      // null.
      IHaveTempId ret = (cPtr == IntPtr.Zero) ? null : new IHaveTempId(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      // A null value is sent to native code as a zero handle.
      ZenvoLinPINVOKE.SupportsHaveTempId_second_set(swigCPtr, IHaveTempId.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveTempId_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsHaveTempId_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHaveTempId_everSupports(swigCPtr);
    return ret;
  }

  public IHaveTempId behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveTempId_behavior(swigCPtr);
    IHaveTempId ret = (cPtr == IntPtr.Zero) ? null : new IHaveTempId(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveTempId_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Native construction receives the flag and both handles, with null objects passed as zero
  /// handles; this wrapper then owns the resulting native object.
  /// </summary>
  public SupportsHaveTempId(bool everSupports, IHaveTempId behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHaveTempId__SWIG_0(everSupports, IHaveTempId.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsHaveTempId() : this(ZenvoLinPINVOKE.new_SupportsHaveTempId__SWIG_1(), true) {
  }

  /// <summary>
  /// Creates a separate native object from other's pointer, which this wrapper owns independently
  /// of other.
  /// </summary>
  public SupportsHaveTempId(SupportsHaveTempId other) : this(ZenvoLinPINVOKE.new_SupportsHaveTempId__SWIG_2(SupportsHaveTempId.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
