/*
 * Wraps a native object made of a bool, an IHaveOrigin and an IPrepare so .NET code can read,
 * write and copy it. Every member forwards the current handle to ZenvoLinPINVOKE, and object
 * results arrive as new wrappers that own their native pointer. After disposal the handle is zero,
 * so later member calls send a null pointer to native code.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsHaveOrigin : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsHaveOrigin(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsHaveOrigin obj) {
    // Null maps to a zero handle; the wrapper's own handle is returned as stored, including after
    // disposal, when it is zero.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsHaveOrigin() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Finalization is skipped after an explicit Dispose because the native object, if owned, has
    // already been freed.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes; a non-owning one just drops its handle, leaving the
        // native object alive.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsHaveOrigin(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsHaveOrigin_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsHaveOrigin_first_get(swigCPtr);
      return ret;
    } 
  }

  public IHaveOrigin second {
    set {
      ZenvoLinPINVOKE.SupportsHaveOrigin_second_set(swigCPtr, IHaveOrigin.getCPtr(value));
      // A native error raised while storing the value is held as pending and thrown here once the
      // call returns.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveOrigin_second_get(swigCPtr);
      IHaveOrigin ret = (cPtr == IntPtr.Zero) ? null : new IHaveOrigin(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsHaveOrigin_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveOrigin_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsHaveOrigin_everSupports(swigCPtr);
    return ret;
  }

  public IHaveOrigin behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveOrigin_behavior(swigCPtr);
    IHaveOrigin ret = (cPtr == IntPtr.Zero) ? null : new IHaveOrigin(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsHaveOrigin_prepare(swigCPtr);
    // Zero pointer gives null; any other pointer is wrapped with ownership, so disposing the
    // result deletes it.
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsHaveOrigin(bool everSupports, IHaveOrigin behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsHaveOrigin__SWIG_0(everSupports, IHaveOrigin.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsHaveOrigin() : this(ZenvoLinPINVOKE.new_SupportsHaveOrigin__SWIG_1(), true) {
  }

  /// <summary>
  /// Creates a separate native object from other's handle and owns it; a pending native error is
  /// rethrown.
  /// </summary>
  public SupportsHaveOrigin(SupportsHaveOrigin other) : this(ZenvoLinPINVOKE.new_SupportsHaveOrigin__SWIG_2(SupportsHaveOrigin.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
