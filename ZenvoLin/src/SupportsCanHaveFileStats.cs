/*
 * Wraps a native object that holds a bool, an ICanHaveFileStats and an IPrepare, reached through
 * ZenvoLinPINVOKE calls on a stored handle. Each object-valued getter and accessor returns a fresh
 * wrapper that owns the pointer it receives, or null when native code returns zero. Dispose and
 * the finalizer both lead into Dispose(bool), which deletes the native object only if this wrapper
 * owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveFileStats : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanHaveFileStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // With cMemoryOwn false this wrapper never deletes the pointer, so the pointer stays valid
    // only as long as whatever owns the native object keeps it alive.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanHaveFileStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveFileStats() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Suppressing finalization after an explicit Dispose stops the finalizer from running a
    // redundant Dispose(false).
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanHaveFileStats(swigCPtr);
        }
        // Zeroed whether or not the object was owned, so a disposed wrapper passes a null pointer
        // to any later native call.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveFileStats_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveFileStats_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanHaveFileStats second {
    set {
      // A null value is sent as a zero handle, and any error the native side recorded during the
      // set is rethrown right after the call.
      ZenvoLinPINVOKE.SupportsCanHaveFileStats_second_set(swigCPtr, ICanHaveFileStats.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveFileStats_second_get(swigCPtr);
      // Each read builds a new wrapper with ownership true, so every returned wrapper should be
      // disposed.
      ICanHaveFileStats ret = (temp == IntPtr.Zero) ? null : new ICanHaveFileStats(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveFileStats_third_set(swigCPtr, IPrepare.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveFileStats_third_get(swigCPtr);
      IPrepare ret = (temp == IntPtr.Zero) ? null : new IPrepare(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanHaveFileStats_everSupports(swigCPtr);
    return ret;
  }

  public ICanHaveFileStats behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveFileStats_behavior(swigCPtr);
    ICanHaveFileStats ret = (cPtr == IntPtr.Zero) ? null : new ICanHaveFileStats(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveFileStats_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare arguments reach native code as zero handles. A recorded native error
  /// is rethrown after the wrapper already exists.
  /// </summary>
  public SupportsCanHaveFileStats(bool everSupports, ICanHaveFileStats behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanHaveFileStats__SWIG_0(everSupports, ICanHaveFileStats.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanHaveFileStats() : this(ZenvoLinPINVOKE.new_SupportsCanHaveFileStats__SWIG_1(), true) {
  }

  /// <summary>
  /// Copies through native code from other's handle. The new wrapper owns whatever the copy call
  /// returns, and a null other is passed as a zero handle.
  /// </summary>
  public SupportsCanHaveFileStats(SupportsCanHaveFileStats other) : this(ZenvoLinPINVOKE.new_SupportsCanHaveFileStats__SWIG_2(SupportsCanHaveFileStats.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
