/*
 * Wraps a native record of three parts: a bool (first), an ICanAddAccountsTo (second) and an
 * IPrepare (third). The fields are exposed as settable properties and also through the read-only
 * methods everSupports, behavior and prepare. Every getter and method calls the native side again
 * and wraps the returned pointer in a new owned object, or null for a zero pointer. Setters pass
 * the value's handle, so a null value becomes a zero handle. The constructors build an empty
 * record, one from three parts, or a native copy of another record.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanAddAccountsTo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanAddAccountsTo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanAddAccountsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanAddAccountsTo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the native record only while this wrapper owns it. The handle is reset either way.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanAddAccountsTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanAddAccountsTo_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanAddAccountsTo_first_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Each read creates a new owned wrapper around the pointer the native side returns.
  /// </summary>
  public ICanAddAccountsTo second {
    set {
      ZenvoLinPINVOKE.SupportsCanAddAccountsTo_second_set(swigCPtr, ICanAddAccountsTo.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddAccountsTo_second_get(swigCPtr);
      ICanAddAccountsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddAccountsTo(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanAddAccountsTo_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddAccountsTo_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only accessor. Unlike the property getters, behavior and prepare skip the
  /// pending-exception check.
  /// </summary>
  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanAddAccountsTo_everSupports(swigCPtr);
    return ret;
  }

  public ICanAddAccountsTo behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddAccountsTo_behavior(swigCPtr);
    ICanAddAccountsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddAccountsTo(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddAccountsTo_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare arrive at the native side as zero handles. Any error recorded there
  /// is thrown after construction.
  /// </summary>
  public SupportsCanAddAccountsTo(bool everSupports, ICanAddAccountsTo behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanAddAccountsTo__SWIG_0(everSupports, ICanAddAccountsTo.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanAddAccountsTo() : this(ZenvoLinPINVOKE.new_SupportsCanAddAccountsTo__SWIG_1(), true) {
  }

  /// <summary>
  /// Builds an owned native copy of other. A null other becomes a zero handle.
  /// </summary>
  public SupportsCanAddAccountsTo(SupportsCanAddAccountsTo other) : this(ZenvoLinPINVOKE.new_SupportsCanAddAccountsTo__SWIG_2(SupportsCanAddAccountsTo.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
