/*
 * Gives .NET code a disposable handle to a native object holding a bool, an IHaveEmailProperties
 * and an IPrepare. Reads and writes go straight to ZenvoLinPINVOKE with the stored handle, so no
 * state is cached on the managed side. Object-typed getters wrap the returned pointer in a new
 * owning wrapper or yield null for a zero pointer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHaveEmailProperties : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsHaveEmailProperties(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsHaveEmailProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsHaveEmailProperties() {
    // Runs only when Dispose was never called; it frees an owned native object during garbage
    // collection.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Without this, the finalizer would still run later; it would find a zero handle and do
    // nothing, but the object would stay queued for finalization.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHaveEmailProperties(swigCPtr);
        }
        // Zeroed even when not owning, so this wrapper stops pointing at memory that another owner
        // may free.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsHaveEmailProperties_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHaveEmailProperties_first_get(swigCPtr);
      return ret;
    } 
  }

  public IHaveEmailProperties second {
    set {
      ZenvoLinPINVOKE.SupportsHaveEmailProperties_second_set(swigCPtr, IHaveEmailProperties.getCPtr(value));
      // The native setter may record an error instead of throwing across the boundary; checking
      // here surfaces it as a .NET exception right after the call.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveEmailProperties_second_get(swigCPtr);
      IHaveEmailProperties ret = (cPtr == IntPtr.Zero) ? null : new IHaveEmailProperties(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsHaveEmailProperties_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveEmailProperties_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHaveEmailProperties_everSupports(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each call creates a new owning wrapper around the returned pointer, so a caller should dispose
  /// it rather than rely on the finalizer.
  /// </summary>
  public IHaveEmailProperties behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveEmailProperties_behavior(swigCPtr);
    IHaveEmailProperties ret = (cPtr == IntPtr.Zero) ? null : new IHaveEmailProperties(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveEmailProperties_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsHaveEmailProperties(bool everSupports, IHaveEmailProperties behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHaveEmailProperties__SWIG_0(everSupports, IHaveEmailProperties.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsHaveEmailProperties() : this(ZenvoLinPINVOKE.new_SupportsHaveEmailProperties__SWIG_1(), true) {
  }

  /// <summary>
  /// Asks native code to build a new object from other's handle; passing null sends a zero handle,
  /// and any native error is rethrown.
  /// </summary>
  public SupportsHaveEmailProperties(SupportsHaveEmailProperties other) : this(ZenvoLinPINVOKE.new_SupportsHaveEmailProperties__SWIG_2(SupportsHaveEmailProperties.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
