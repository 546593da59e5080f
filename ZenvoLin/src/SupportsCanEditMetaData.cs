/*
 * Exposes a native bool, ICanEditMetaData and IPrepare triple, held behind a native pointer, as
 * properties plus three read methods. Public constructors create the native object and own it. The
 * finalizer and Dispose share one locked cleanup path that deletes the object at most once. Object
 * results are wrapped fresh on every call. Setters, getters and argument-taking constructors check
 * SWIGPendingException after the native call so native errors become managed exceptions.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanEditMetaData : IDisposable {
  /// <summary>
  /// This field is the only link to the native object, and every member reads it. Once disposed, it
  /// holds zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When false, disposal only forgets the pointer and leaves the native object in place.
  /// </summary>
  protected bool swigCMemOwn;

  internal SupportsCanEditMetaData(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanEditMetaData obj) {
    // Null maps to a zero pointer, so null can be forwarded from a setter or constructor argument.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanEditMetaData() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Cleanup runs once: the handle check skips work after the first call, and ownership is
    // dropped before delete_SupportsCanEditMetaData runs.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanEditMetaData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanEditMetaData_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanEditMetaData_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanEditMetaData second {
    set {
      ZenvoLinPINVOKE.SupportsCanEditMetaData_second_set(swigCPtr, ICanEditMetaData.getCPtr(value));
      // Native code may record an error during the set; the check rethrows it as a managed
      // exception.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanEditMetaData_second_get(swigCPtr);
      // Every read allocates a new owning wrapper around the returned pointer, or gives null for
      // zero, so callers can dispose each result independently.
      ICanEditMetaData ret = (cPtr == IntPtr.Zero) ? null : new ICanEditMetaData(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanEditMetaData_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanEditMetaData_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanEditMetaData_everSupports(swigCPtr);
    return ret;
  }

  public ICanEditMetaData behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanEditMetaData_behavior(swigCPtr);
    // There is no pending-exception check here, unlike the second and third getters.
    ICanEditMetaData ret = (cPtr == IntPtr.Zero) ? null : new ICanEditMetaData(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanEditMetaData_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Arguments become native pointers, with null as zero. Ownership is recorded before the
  /// pending-error check can throw.
  /// </summary>
  public SupportsCanEditMetaData(bool everSupports, ICanEditMetaData behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanEditMetaData__SWIG_0(everSupports, ICanEditMetaData.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanEditMetaData() : this(ZenvoLinPINVOKE.new_SupportsCanEditMetaData__SWIG_1(), true) {
  }

  /// <summary>
  /// The copy constructor reads other's pointer through getCPtr, so a null other passes zero.
  /// </summary>
  public SupportsCanEditMetaData(SupportsCanEditMetaData other) : this(ZenvoLinPINVOKE.new_SupportsCanEditMetaData__SWIG_2(SupportsCanEditMetaData.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
