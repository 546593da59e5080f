/*
 * Wraps a native pair of a bool and an ICanGetItemFromString behind a pointer, with no third
 * member and no public constructor. The internal constructor is the only way to obtain an
 * instance. Dispose and the finalizer delete the native object once, and only if this wrapper owns
 * it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanGetItemFromString : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// Whether disposal frees the native object depends entirely on the cMemoryOwn argument given
  /// here.
  /// </summary>
  internal SupportsCanGetItemFromString(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanGetItemFromString obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanGetItemFromString() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Ownership is cleared before the delete and the handle is zeroed after it, so later calls do
    // nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanGetItemFromString(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanGetItemFromString_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanGetItemFromString_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanGetItemFromString second {
    set {
      ZenvoLinPINVOKE.SupportsCanGetItemFromString_second_set(swigCPtr, ICanGetItemFromString.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanGetItemFromString_second_get(swigCPtr);
      // Returns null for a zero pointer; otherwise each read yields a new wrapper with ownership
      // true, checked for a pending native error afterwards.
      ICanGetItemFromString ret = (cPtr == IntPtr.Zero) ? null : new ICanGetItemFromString(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }
}

}
