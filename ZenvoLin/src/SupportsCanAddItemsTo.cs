/*
 * Wraps a native record of three parts: a bool (first), an ICanAddItemsTo (second) and an IPrepare
 * (third). Each part can be read or written through a property, and read through the methods
 * everSupports, behavior and prepare. Each read asks the native side again and wraps any non-zero
 * pointer in a new owned object, returning null for zero. A native error recorded during a setter,
 * a property getter or a constructor is rethrown after the call. Records can be default-built,
 * built from three parts, or copied from another record.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanAddItemsTo : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanAddItemsTo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanAddItemsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanAddItemsTo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the native record at most once, since ownership is cleared before the delete.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanAddItemsTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanAddItemsTo_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanAddItemsTo_first_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes the value's handle, with null sent as zero. The getter returns a fresh owned
  /// wrapper on every read.
  /// </summary>
  public ICanAddItemsTo second {
    set {
      ZenvoLinPINVOKE.SupportsCanAddItemsTo_second_set(swigCPtr, ICanAddItemsTo.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemsTo_second_get(swigCPtr);
      ICanAddItemsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddItemsTo(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same pattern as second, for the IPrepare part.
  /// </summary>
  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanAddItemsTo_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemsTo_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Reads the bool part. No pending-exception check follows.
  /// </summary>
  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanAddItemsTo_everSupports(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Returns a new owned wrapper, or null for a zero pointer, without checking for a pending native
  /// error.
  /// </summary>
  public ICanAddItemsTo behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemsTo_behavior(swigCPtr);
    ICanAddItemsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddItemsTo(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemsTo_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare arrive at the native side as zero handles.
  /// </summary>
  public SupportsCanAddItemsTo(bool everSupports, ICanAddItemsTo behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanAddItemsTo__SWIG_0(everSupports, ICanAddItemsTo.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanAddItemsTo() : this(ZenvoLinPINVOKE.new_SupportsCanAddItemsTo__SWIG_1(), true) {
  }

  /// <summary>
  /// Builds an owned native copy of other. A null other is sent as a zero handle.
  /// </summary>
  public SupportsCanAddItemsTo(SupportsCanAddItemsTo other) : this(ZenvoLinPINVOKE.new_SupportsCanAddItemsTo__SWIG_2(SupportsCanAddItemsTo.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
