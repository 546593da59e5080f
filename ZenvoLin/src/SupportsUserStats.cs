/*
 * Wraps a native object combining a support flag, an IHaveUserStats behavior and an IPrepare, with
 * properties and accessor methods that forward the stored handle to ZenvoLinPINVOKE. The public
 * constructors create the native object and take ownership, so Dispose, or the finalizer if
 * Dispose is skipped, deletes it once. Internally built wrappers may hold a pointer they do not
 * own. Calls that pass or return wrapper objects rethrow any pending native exception after the
 * native call returns.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsUserStats : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// While true, disposal deletes the native object; it is reset before the delete so the delete
  /// runs only once.
  /// </summary>
  protected bool swigCMemOwn;
  
  /// <summary>
  /// With cMemoryOwn false, Dispose only clears the handle and leaves the native object alive.
  /// </summary>
  internal SupportsUserStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for null instead of dereferencing it.
  /// </summary>
  internal static HandleRef getCPtr(SupportsUserStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was not called, deleting an owned native object from the finalizer
  /// thread.
  /// </summary>
  ~SupportsUserStats() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Finalization is suppressed because cleanup has already happened.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking keeps the ownership check, the delete and the handle reset together across
    // concurrent Dispose calls.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsUserStats(swigCPtr);
        }
        // A zero handle marks the wrapper as released, so repeated Dispose calls do nothing.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsUserStats_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsUserStats_first_set(swigCPtr, value);
    } 
  }

  public IHaveUserStats second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsUserStats_second_get(swigCPtr);
      // Each read returns a new IHaveUserStats wrapper, or null when native code returns a zero
      // pointer.
      IHaveUserStats ret = (cPtr == IntPtr.Zero) ? null : new IHaveUserStats(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      // Setting null sends a zero handle.
      ZenvoLinPINVOKE.SupportsUserStats_second_set(swigCPtr, IHaveUserStats.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsUserStats_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsUserStats_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsUserStats_everSupports(swigCPtr);
    return ret;
  }

  public IHaveUserStats behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsUserStats_behavior(swigCPtr);
    // No pending-exception check happens on this path, unlike the property getters.
    IHaveUserStats ret = (cPtr == IntPtr.Zero) ? null : new IHaveUserStats(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsUserStats_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Native construction receives the flag and both handles, with null objects as zero handles, and
  /// this wrapper owns the result.
  /// </summary>
  public SupportsUserStats(bool everSupports, IHaveUserStats behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsUserStats__SWIG_0(everSupports, IHaveUserStats.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsUserStats() : this(ZenvoLinPINVOKE.new_SupportsUserStats__SWIG_1(), true) {
  }

  /// <summary>
  /// Builds a new native object from other's pointer; each wrapper then deletes only its own
  /// object.
  /// </summary>
  public SupportsUserStats(SupportsUserStats other) : this(ZenvoLinPINVOKE.new_SupportsUserStats__SWIG_2(SupportsUserStats.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
