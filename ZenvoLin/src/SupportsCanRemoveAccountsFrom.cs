/*
 * Wraps a native object that groups a flag, an ICanRemoveAccountsFrom behavior and an IPrepare,
 * with every member delegating to ZenvoLinPINVOKE through the stored pointer. Lifetime follows the
 * dispose pattern: an explicit Dispose or the finalizer deletes the native object if this wrapper
 * owns it and then zeroes the pointer. Object values go in as raw pointers via getCPtr and come
 * out as new owning wrappers, or null.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanRemoveAccountsFrom : IDisposable {
  /// <summary>
  /// Holds the native address together with this wrapper, so the wrapper stays alive until each
  /// native call using it returns.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanRemoveAccountsFrom(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanRemoveAccountsFrom obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanRemoveAccountsFrom() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock makes the check, delete and zeroing one step with respect to other Dispose calls on
    // the same wrapper.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanRemoveAccountsFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanRemoveAccountsFrom second {
    set {
      // A null value is passed as a zero pointer; a native exception from the write is rethrown on
      // the next line.
      ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_second_set(swigCPtr, ICanRemoveAccountsFrom.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_second_get(swigCPtr);
      ICanRemoveAccountsFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemoveAccountsFrom(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_third_get(swigCPtr);
      // Ownership true means disposing the returned IPrepare deletes the pointer the native getter
      // handed back.
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_everSupports(swigCPtr);
    return ret;
  }

  public ICanRemoveAccountsFrom behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_behavior(swigCPtr);
    // Zero yields null; otherwise the caller receives an owning wrapper.
    ICanRemoveAccountsFrom ret = (cPtr == IntPtr.Zero) ? null : new ICanRemoveAccountsFrom(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanRemoveAccountsFrom_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanRemoveAccountsFrom(bool everSupports, ICanRemoveAccountsFrom behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanRemoveAccountsFrom__SWIG_0(everSupports, ICanRemoveAccountsFrom.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanRemoveAccountsFrom() : this(ZenvoLinPINVOKE.new_SupportsCanRemoveAccountsFrom__SWIG_1(), true) {
  }

  /// <summary>
  /// Builds the native object from other's pointer and takes ownership; if native construction
  /// records an exception it is thrown after the wrapper exists.
  /// </summary>
  public SupportsCanRemoveAccountsFrom(SupportsCanRemoveAccountsFrom other) : this(ZenvoLinPINVOKE.new_SupportsCanRemoveAccountsFrom__SWIG_2(SupportsCanRemoveAccountsFrom.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
