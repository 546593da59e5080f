/*
 * Wraps a native transform-started notification that carries no data of its own on the managed
 * side. Its role is to be passed as a handle into observer handlers. Ownership depends on how the
 * wrapper was built: callback wrappers borrow the object, while the public constructor allocates
 * and owns it.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IHermesTransformStartedNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IHermesTransformStartedNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHermesTransformStartedNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHermesTransformStartedNotification() {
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
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IHermesTransformStartedNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Allocates a fresh native notification that this wrapper will delete when disposed.
  /// </summary>
  public IHermesTransformStartedNotification() : this(ZenvoLinPINVOKE.new_IHermesTransformStartedNotification(), true) {
  }

}

}
