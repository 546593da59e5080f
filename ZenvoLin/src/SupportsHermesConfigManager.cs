/*
 * Wraps a native object that pairs a support flag with an IHermesConfigManager behavior and an
 * IPrepare, reading and writing them through properties and accessor methods that forward the
 * stored handle to ZenvoLinPINVOKE. Objects made through the public constructors own their native
 * counterpart, and Dispose or the finalizer deletes it once, guarded by a lock and an ownership
 * flag. A wrapper made internally with cMemoryOwn false only drops its handle on Dispose. Calls
 * involving wrapper arguments or results check the pending native exception and rethrow it as a C#
 * exception.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHermesConfigManager : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag: when true, Dispose calls the native delete; it is set false first so the
  /// delete can run only once.
  /// </summary>
  protected bool swigCMemOwn;
  
  /// <summary>
  /// HandleRef ties the pointer to this wrapper so the garbage collector does not finalize it
  /// during a native call that still uses the pointer.
  /// </summary>
  internal SupportsHermesConfigManager(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Null becomes a zero handle, so optional arguments can be passed as null.
  /// </summary>
  internal static HandleRef getCPtr(SupportsHermesConfigManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer fallback: deletes the native object if it is still owned when the wrapper is
  /// collected without Dispose.
  /// </summary>
  ~SupportsHermesConfigManager() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Skips the finalizer because the native side is already released.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock keeps two Dispose calls from both seeing a nonzero handle and deleting the same
    // pointer.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHermesConfigManager(swigCPtr);
        }
        // After this the handle is zero, so any later Dispose skips the whole block.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHermesConfigManager_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsHermesConfigManager_first_set(swigCPtr, value);
    } 
  }

  public IHermesConfigManager second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHermesConfigManager_second_get(swigCPtr);
      // A zero pointer from native code becomes null; otherwise every read builds a fresh
      // IHermesConfigManager wrapper around it.
      IHermesConfigManager ret = (cPtr == IntPtr.Zero) ? null : new IHermesConfigManager(cPtr, true);
      // Checked after the wrapper is built, so a native error is still raised before the value is
      // returned.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      // Null is passed as a zero handle.
      ZenvoLinPINVOKE.SupportsHermesConfigManager_second_set(swigCPtr, IHermesConfigManager.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHermesConfigManager_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsHermesConfigManager_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHermesConfigManager_everSupports(swigCPtr);
    return ret;
  }

  public IHermesConfigManager behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHermesConfigManager_behavior(swigCPtr);
    // Unlike the second property, this path does not check for a pending native exception.
    IHermesConfigManager ret = (cPtr == IntPtr.Zero) ? null : new IHermesConfigManager(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHermesConfigManager_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// The flag and both handles go to native construction, with null objects passed as zero handles,
  /// and the new wrapper owns the native result.
  /// </summary>
  public SupportsHermesConfigManager(bool everSupports, IHermesConfigManager behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHermesConfigManager__SWIG_0(everSupports, IHermesConfigManager.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsHermesConfigManager() : this(ZenvoLinPINVOKE.new_SupportsHermesConfigManager__SWIG_1(), true) {
  }

  /// <summary>
  /// The copy is a distinct native object owned by this wrapper, so disposing either wrapper leaves
  /// the other's native object in place.
  /// </summary>
  public SupportsHermesConfigManager(SupportsHermesConfigManager other) : this(ZenvoLinPINVOKE.new_SupportsHermesConfigManager__SWIG_2(SupportsHermesConfigManager.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
