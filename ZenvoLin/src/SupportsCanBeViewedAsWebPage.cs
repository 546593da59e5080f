/*
 * Holds a native bool, ICanBeViewedAsWebPage and IPrepare triple through a pointer and exposes
 * them as properties, along with three accessor methods that return the same kinds of values.
 * Construction creates the native object and takes ownership of it. Disposal, explicit or by the
 * finalizer, deletes it under a lock and clears the pointer. Each getter that returns an object
 * wraps the returned pointer in a new owning wrapper, or returns null for a zero pointer. Calls
 * that take or return wrappers, apart from the three accessor methods, raise a stored native error
 * through SWIGPendingException before returning.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanBeViewedAsWebPage : IDisposable {
  /// <summary>
  /// HandleRef ties the native address to this object, so the garbage collector cannot finalize the
  /// wrapper while the pointer is in use by a native call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Records whether this wrapper is responsible for deleting the native memory. Only ownership set
  /// at construction triggers deletion.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanBeViewedAsWebPage(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanBeViewedAsWebPage obj) {
    // Mapping null to a zero HandleRef lets callers pass a missing wrapper straight through to
    // native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanBeViewedAsWebPage() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Because disposal already ran, the finalizer is suppressed and no second cleanup is queued.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking this serializes an explicit Dispose with the finalizer. Clearing swigCMemOwn before
    // delete_SupportsCanViewedAsWebPage and zeroing the handle afterwards mean only the first call
    // deletes.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanBeViewedAsWebPage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanBeViewedAsWebPage second {
    set {
      ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_second_set(swigCPtr, ICanBeViewedAsWebPage.getCPtr(value));
      // The set is performed natively first; if native code recorded an error, it is thrown here
      // after the assignment call returns.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_second_get(swigCPtr);
      // A zero pointer becomes null; any other pointer gets a new wrapper constructed with
      // ownership true.
      ICanBeViewedAsWebPage ret = (cPtr == IntPtr.Zero) ? null : new ICanBeViewedAsWebPage(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_everSupports(swigCPtr);
    return ret;
  }

  public ICanBeViewedAsWebPage behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_behavior(swigCPtr);
    // This method returns the same wrapper kind as the second getter, but without the
    // pending-exception check.
    ICanBeViewedAsWebPage ret = (cPtr == IntPtr.Zero) ? null : new ICanBeViewedAsWebPage(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeViewedAsWebPage_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// The native object is built from the three arguments, with null wrappers passed as zero
  /// pointers, before the wrapper takes ownership and checks for a pending error.
  /// </summary>
  public SupportsCanBeViewedAsWebPage(bool everSupports, ICanBeViewedAsWebPage behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanBeViewedAsWebPage__SWIG_0(everSupports, ICanBeViewedAsWebPage.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanBeViewedAsWebPage() : this(ZenvoLinPINVOKE.new_SupportsCanBeViewedAsWebPage__SWIG_1(), true) {
  }

  /// <summary>
  /// Copies from other through its pointer; a null other sends a zero pointer to the native copy
  /// constructor.
  /// </summary>
  public SupportsCanBeViewedAsWebPage(SupportsCanBeViewedAsWebPage other) : this(ZenvoLinPINVOKE.new_SupportsCanBeViewedAsWebPage__SWIG_2(SupportsCanBeViewedAsWebPage.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
