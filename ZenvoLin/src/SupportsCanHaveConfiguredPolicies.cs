/*
 * Wraps a native object that holds a bool, a smart-pointer value and an IPrepare, and reaches it
 * only through ZenvoLinPINVOKE calls on a stored handle. A wrapper that owns its native object
 * deletes it on Dispose or finalization. A wrapper that does not own it only views it. Calls that
 * can fail on the native side check SWIGPendingException afterwards and rethrow the error in
 * managed code.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveConfiguredPolicies : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper, so the wrapper is not collected while a native
  /// call using the handle is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object itself.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanHaveConfiguredPolicies(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanHaveConfiguredPolicies obj) {
    // A null wrapper becomes a zero handle, so native code receives a null pointer instead of the
    // call failing on a null reference.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveConfiguredPolicies() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock stops the finalizer and an explicit Dispose from racing. The zero-handle check
    // turns a second Dispose into a no-op.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before deleting, so no later path can delete the native object again.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanHaveConfiguredPolicies(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_first_get(swigCPtr);
      return ret;
    } 
  }

  public SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t second {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_second_set(swigCPtr, SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t.getCPtr(value));
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_second_get(swigCPtr);
      // Wrapped with ownership false, so disposing the returned wrapper never deletes the native
      // value.
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t ret = (temp == IntPtr.Zero) ? null : new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t(temp, false);
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_third_set(swigCPtr, IPrepare.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_third_get(swigCPtr);
      IPrepare ret = (temp == IntPtr.Zero) ? null : new IPrepare(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_everSupports(swigCPtr);
    return ret;
  }

  public SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t behavior() {
    // Unlike the second getter, this takes ownership and skips the zero check, so a zero pointer
    // yields a non-null wrapper around a null pointer.
    SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t ret = new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t(ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_behavior(swigCPtr), true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanHaveConfiguredPolicies_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanHaveConfiguredPolicies(bool everSupports, SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanHaveConfiguredPolicies__SWIG_0(everSupports, SWIGTYPE_p_SmartPtrT_Galsarel__Sync__ICanHaveConfiguredPolicies_t.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    // Rethrows a native construction error that was recorded rather than thrown across the
    // boundary.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanHaveConfiguredPolicies() : this(ZenvoLinPINVOKE.new_SupportsCanHaveConfiguredPolicies__SWIG_1(), true) {
  }

  public SupportsCanHaveConfiguredPolicies(SupportsCanHaveConfiguredPolicies other) : this(ZenvoLinPINVOKE.new_SupportsCanHaveConfiguredPolicies__SWIG_2(SupportsCanHaveConfiguredPolicies.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
