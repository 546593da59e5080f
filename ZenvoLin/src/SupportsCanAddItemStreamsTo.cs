/*
 * Wraps a native object reached through ZenvoLinPINVOKE, exposing a boolean and two object slots
 * as settable properties and through everSupports, behavior and prepare. Each member passes the
 * stored handle to a matching native function and wraps any returned pointer in a new C# object,
 * mapping a zero pointer to null. An ownership flag decides whether Dispose or the finalizer
 * deletes the native object, and zeroing the handle afterwards makes that deletion happen at most
 * once.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanAddItemStreamsTo : IDisposable {
  /// <summary>
  /// cMemoryOwn records whether this wrapper must delete the pointer on disposal; HandleRef keeps
  /// the wrapper reachable while a native call is using the pointer.
  /// </summary>
  internal SupportsCanAddItemStreamsTo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected bool swigCMemOwn;
  private HandleRef swigCPtr;

  /// <summary>
  /// A null wrapper gives a zero handle, so null passed to a setter or constructor reaches the
  /// native side as a zero pointer instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(SupportsCanAddItemStreamsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanAddItemStreamsTo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          // Clearing the flag before the delete call means no later Dispose can delete the same
          // native object a second time.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanAddItemStreamsTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_first_get(swigCPtr);
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_first_set(swigCPtr, value);
    } 
  }

  public ICanAddItemStreamsTo second {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_second_get(swigCPtr);
      // Each read builds a new wrapper around the returned pointer, so two reads give two distinct
      // C# objects.
      ICanAddItemStreamsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddItemStreamsTo(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_second_set(swigCPtr, ICanAddItemStreamsTo.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public IPrepare third {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
    set {
      ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_everSupports(swigCPtr);
    return ret;
  }

  public ICanAddItemStreamsTo behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_behavior(swigCPtr);
    ICanAddItemStreamsTo ret = (cPtr == IntPtr.Zero) ? null : new ICanAddItemStreamsTo(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanAddItemStreamsTo_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanAddItemStreamsTo(bool everSupports, ICanAddItemStreamsTo behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanAddItemStreamsTo__SWIG_0(everSupports, ICanAddItemStreamsTo.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanAddItemStreamsTo() : this(ZenvoLinPINVOKE.new_SupportsCanAddItemStreamsTo__SWIG_1(), true) {
  }

  /// <summary>
  /// A null other is sent to the native copy function as a zero pointer, and the new wrapper owns
  /// whatever pointer comes back.
  /// </summary>
  public SupportsCanAddItemStreamsTo(SupportsCanAddItemStreamsTo other) : this(ZenvoLinPINVOKE.new_SupportsCanAddItemStreamsTo__SWIG_2(SupportsCanAddItemStreamsTo.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }
}

}
