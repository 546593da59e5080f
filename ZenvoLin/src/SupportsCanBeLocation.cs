/*
 * Wraps a native object and routes each member through a ZenvoLinPINVOKE function that receives
 * the stored HandleRef. The boolean and two object slots are readable and writable as properties
 * and readable again through everSupports, behavior and prepare. Object results become new C#
 * wrappers or null on a zero pointer. Deletion of the native object happens once, in the locked
 * Dispose path, and only when this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanBeLocation : IDisposable {
  /// <summary>
  /// Sets the ownership flag before storing the handle; true means Dispose will delete the native
  /// object, false means it will only forget the pointer.
  /// </summary>
  internal SupportsCanBeLocation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  internal static HandleRef getCPtr(SupportsCanBeLocation obj) {
    // Null becomes a zero handle, which is how a missing object is passed to native setters and
    // constructors.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanBeLocation() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Finalization is suppressed only after the delete, so an exception during deletion leaves the
    // finalizer registered.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          // Dropping the flag first ensures a second call cannot reach this delete even if the
          // handle were still set.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanBeLocation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanBeLocation_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeLocation_first_set(swigCPtr, value);
    } 
  }

  public ICanBeLocation second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeLocation_second_get(swigCPtr);
      // Each read wraps the returned pointer in a fresh object, and a zero pointer yields null.
      ICanBeLocation ret = (cPtr == IntPtr.Zero) ? null : new ICanBeLocation(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeLocation_second_set(swigCPtr, ICanBeLocation.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeLocation_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      // Native failures are reported through a pending exception, which is rethrown here after the
      // call returns.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanBeLocation_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanBeLocation_everSupports(swigCPtr);
    return ret;
  }

  public ICanBeLocation behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeLocation_behavior(swigCPtr);
    ICanBeLocation ret = (cPtr == IntPtr.Zero) ? null : new ICanBeLocation(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanBeLocation_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null arguments are sent as zero pointers via getCPtr; the exception check runs after this
  /// wrapper already owns the new pointer.
  /// </summary>
  public SupportsCanBeLocation(bool everSupports, ICanBeLocation behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanBeLocation__SWIG_0(everSupports, ICanBeLocation.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanBeLocation() : this(ZenvoLinPINVOKE.new_SupportsCanBeLocation__SWIG_1(), true) {
  }

  /// <summary>
  /// The copy takes other's handle, or a zero pointer when other is null, and owns the native
  /// object that comes back.
  /// </summary>
  public SupportsCanBeLocation(SupportsCanBeLocation other) : this(ZenvoLinPINVOKE.new_SupportsCanBeLocation__SWIG_2(SupportsCanBeLocation.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
