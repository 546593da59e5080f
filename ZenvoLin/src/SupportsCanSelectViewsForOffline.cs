/*
 * Exposes a native record made of a boolean flag, an ICanSelectViewsForOffline behavior and an
 * IPrepare step. The record is reached through a HandleRef that every member passes to
 * ZenvoLinPINVOKE. Getters and methods that return pointers construct a fresh wrapper each time,
 * and zero pointers yield null. Native objects created by the public constructors are owned here.
 * They are freed by Dispose or the finalizer, which then zero the handle.
 */
namespace ZenvoLin {

using global::System;
using global::System.Runtime.InteropServices;

public class SupportsCanSelectViewsForOffline : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Controls whether disposal deletes the native object; the internal constructor takes it from
  /// its caller.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanSelectViewsForOffline(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // The HandleRef holds this wrapper so it cannot be finalized in the middle of a native call
    // that uses cPtr.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanSelectViewsForOffline obj) {
    // Null input yields a zero-pointer handle instead of an exception.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanSelectViewsForOffline() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    global::System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock serializes finalizer and explicit disposal. The flag is reset before delete and the
    // handle zeroed after, so the native object is freed no more than once.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanSelectViewsForOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanSelectViewsForOffline second {
    set {
      ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_second_set(swigCPtr, ICanSelectViewsForOffline.getCPtr(value));
      // Native code reports errors through the pending-exception slot; this line turns them into a
      // managed throw.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_second_get(swigCPtr);
      // The pointer is wrapped with ownership, so disposing the returned object frees the native
      // object it points to.
      ICanSelectViewsForOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanSelectViewsForOffline(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_everSupports(swigCPtr);
    return ret;
  }

  public ICanSelectViewsForOffline behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_behavior(swigCPtr);
    // No pending-exception check follows this native call, unlike the second getter.
    ICanSelectViewsForOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanSelectViewsForOffline(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSelectViewsForOffline_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare go to the native constructor as zero pointers; native errors are
  /// thrown right after construction.
  /// </summary>
  public SupportsCanSelectViewsForOffline(bool everSupports, ICanSelectViewsForOffline behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanSelectViewsForOffline__SWIG_0(everSupports, ICanSelectViewsForOffline.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The parameterless native constructor allocates an object that this wrapper owns.
  /// </summary>
  public SupportsCanSelectViewsForOffline() : this(ZenvoLinPINVOKE.new_SupportsCanSelectViewsForOffline__SWIG_1(), true) {
  }

  /// <summary>
  /// Duplicates other's native object; a null other is passed as a zero pointer.
  /// </summary>
  public SupportsCanSelectViewsForOffline(SupportsCanSelectViewsForOffline other) : this(ZenvoLinPINVOKE.new_SupportsCanSelectViewsForOffline__SWIG_2(SupportsCanSelectViewsForOffline.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
