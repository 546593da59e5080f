/*
 * Exposes a native object made of a flag, an ICanItemSync behavior and an IPrepare to managed code
 * by forwarding each access to ZenvoLinPINVOKE. The wrapper pairs the native pointer with an
 * ownership flag that decides whether Dispose, run explicitly or from the finalizer, deletes the
 * native object. Pointers returned by native calls are wrapped as new owning objects, with a zero
 * pointer returned as null.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanItemSync : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanItemSync(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // The HandleRef ties the pointer to this instance so garbage collection cannot finalize the
    // wrapper while a native call is still using it.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanItemSync obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanItemSync() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanItemSync(swigCPtr);
        }
        // Zeroing the handle makes later property calls pass a null pointer to native code and
        // makes later Dispose calls do nothing.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanItemSync_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanItemSync_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanItemSync second {
    set {
      ZenvoLinPINVOKE.SupportsCanItemSync_second_set(swigCPtr, ICanItemSync.getCPtr(value));
      // An exception recorded by the native setter is rethrown here as a managed exception.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemSync_second_get(swigCPtr);
      ICanItemSync ret = (cPtr == IntPtr.Zero) ? null : new ICanItemSync(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanItemSync_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemSync_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanItemSync_everSupports(swigCPtr);
    return ret;
  }

  public ICanItemSync behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemSync_behavior(swigCPtr);
    // Returned with ownership, so disposing this result runs the native delete on the pointer that
    // behavior returned.
    ICanItemSync ret = (cPtr == IntPtr.Zero) ? null : new ICanItemSync(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanItemSync_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanItemSync(bool everSupports, ICanItemSync behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanItemSync__SWIG_0(everSupports, ICanItemSync.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanItemSync() : this(ZenvoLinPINVOKE.new_SupportsCanItemSync__SWIG_1(), true) {
  }

  /// <summary>
  /// A null other is sent as a zero pointer, and a native exception raised while copying is
  /// rethrown here.
  /// </summary>
  public SupportsCanItemSync(SupportsCanItemSync other) : this(ZenvoLinPINVOKE.new_SupportsCanItemSync__SWIG_2(SupportsCanItemSync.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
