/*
 * Represents a native pairing of a flag with an ICanOpen behavior and an IPrepare, reached only
 * through ZenvoLinPINVOKE calls on a stored pointer. Construction creates and owns a new native
 * object, and Dispose or the finalizer releases it once, after which the pointer is zero. Getters
 * for object members return new owning wrappers, or null for a zero pointer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanOpen : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Given by the constructors and cleared by Dispose before the delete, so the delete runs at most
  /// once per wrapper.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanOpen(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanOpen obj) {
    // Example: getCPtr(null) yields a HandleRef with IntPtr.Zero, which is what a null property
    // value or argument sends to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanOpen() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Suppressing the finalizer after an explicit Dispose keeps it from running a second, no-op
    // pass.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanOpen(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanOpen_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanOpen_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanOpen second {
    set {
      ZenvoLinPINVOKE.SupportsCanOpen_second_set(swigCPtr, ICanOpen.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanOpen_second_get(swigCPtr);
      // Zero becomes null; any other pointer gets a wrapper that owns it.
      ICanOpen ret = (cPtr == IntPtr.Zero) ? null : new ICanOpen(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanOpen_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanOpen_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanOpen_everSupports(swigCPtr);
    return ret;
  }

  public ICanOpen behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanOpen_behavior(swigCPtr);
    ICanOpen ret = (cPtr == IntPtr.Zero) ? null : new ICanOpen(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanOpen_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanOpen(bool everSupports, ICanOpen behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanOpen__SWIG_0(everSupports, ICanOpen.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    // Null behavior or prepare arguments reach native code as zero pointers, and a native
    // exception from construction is rethrown here.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanOpen() : this(ZenvoLinPINVOKE.new_SupportsCanOpen__SWIG_1(), true) {
  }

  public SupportsCanOpen(SupportsCanOpen other) : this(ZenvoLinPINVOKE.new_SupportsCanOpen__SWIG_2(SupportsCanOpen.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
