/*
 * Presents a native object made of a bool, an IHavePredefinedViews and an IPrepare as a disposable
 * .NET class. All reads, writes and constructors go through ZenvoLinPINVOKE with the held handle,
 * and native errors flagged as pending are rethrown after the calls that check for them. Object
 * results come back as new owning wrappers or null.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHavePredefinedViews : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Handle to the native object; zero after Dispose, which makes later calls pass a null pointer.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsHavePredefinedViews(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // HandleRef ties the pointer to this wrapper so the wrapper cannot be collected while a native
    // call uses it.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsHavePredefinedViews obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsHavePredefinedViews() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means already disposed or never set, so repeated Dispose calls return
      // without touching native memory.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHavePredefinedViews(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsHavePredefinedViews_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHavePredefinedViews_first_get(swigCPtr);
      return ret;
    } 
  }

  public IHavePredefinedViews second {
    set {
      // A null value is sent as a zero handle; any native error recorded during the set is
      // rethrown here.
      ZenvoLinPINVOKE.SupportsHavePredefinedViews_second_set(swigCPtr, IHavePredefinedViews.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHavePredefinedViews_second_get(swigCPtr);
      IHavePredefinedViews ret = (cPtr == IntPtr.Zero) ? null : new IHavePredefinedViews(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsHavePredefinedViews_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHavePredefinedViews_third_get(swigCPtr);
      // Checked after wrapping, so a pending native error throws even though a wrapper was built;
      // that wrapper is left to the finalizer.
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHavePredefinedViews_everSupports(swigCPtr);
    return ret;
  }

  public IHavePredefinedViews behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHavePredefinedViews_behavior(swigCPtr);
    // A zero pointer returns null; otherwise the new wrapper owns the pointer and deletes it on
    // Dispose.
    IHavePredefinedViews ret = (cPtr == IntPtr.Zero) ? null : new IHavePredefinedViews(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHavePredefinedViews_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsHavePredefinedViews(bool everSupports, IHavePredefinedViews behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHavePredefinedViews__SWIG_0(everSupports, IHavePredefinedViews.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsHavePredefinedViews() : this(ZenvoLinPINVOKE.new_SupportsHavePredefinedViews__SWIG_1(), true) {
  }

  /// <summary>
  /// Native code builds the new object from other's handle; null other becomes a zero handle, and
  /// errors are rethrown.
  /// </summary>
  public SupportsHavePredefinedViews(SupportsHavePredefinedViews other) : this(ZenvoLinPINVOKE.new_SupportsHavePredefinedViews__SWIG_2(SupportsHavePredefinedViews.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
