/*
 * Carries a native value holding a flag, an ICanRefreshSync behavior and an IPrepare across the
 * managed boundary, forwarding each member to a matching ZenvoLinPINVOKE entry point. An internal
 * constructor adopts an existing pointer with a chosen ownership, while the public constructors
 * create native objects they own. Every object-valued getter allocates a new owning wrapper for a
 * non-zero pointer and returns null for zero.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanRefreshSync : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer; cMemoryOwn decides whether this wrapper's Dispose will
  /// delete it.
  /// </summary>
  internal SupportsCanRefreshSync(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanRefreshSync obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanRefreshSync() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // A zero handle means the wrapper was disposed or never held an object, so there is nothing
      // to release.
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Runs only for owning wrappers; a non-owning wrapper just drops its pointer below.
          ZenvoLinPINVOKE.delete_SupportsCanRefreshSync(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanRefreshSync_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanRefreshSync_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanRefreshSync second {
    set {
      ZenvoLinPINVOKE.SupportsCanRefreshSync_second_set(swigCPtr, ICanRefreshSync.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRefreshSync_second_get(swigCPtr);
      ICanRefreshSync ret = (cPtr == IntPtr.Zero) ? null : new ICanRefreshSync(cPtr, true);
      // The native getter may leave a pending exception; it is thrown only after the returned
      // pointer has been wrapped.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanRefreshSync_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRefreshSync_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanRefreshSync_everSupports(swigCPtr);
    return ret;
  }

  public ICanRefreshSync behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRefreshSync_behavior(swigCPtr);
    ICanRefreshSync ret = (cPtr == IntPtr.Zero) ? null : new ICanRefreshSync(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRefreshSync_prepare(swigCPtr);
    // The IPrepare result owns its pointer, so disposing it releases that native object.
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanRefreshSync(bool everSupports, ICanRefreshSync behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanRefreshSync__SWIG_0(everSupports, ICanRefreshSync.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Creates a native object through the parameterless native constructor and owns it.
  /// </summary>
  public SupportsCanRefreshSync() : this(ZenvoLinPINVOKE.new_SupportsCanRefreshSync__SWIG_1(), true) {
  }

  public SupportsCanRefreshSync(SupportsCanRefreshSync other) : this(ZenvoLinPINVOKE.new_SupportsCanRefreshSync__SWIG_2(SupportsCanRefreshSync.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
