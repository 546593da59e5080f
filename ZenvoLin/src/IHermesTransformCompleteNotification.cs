/*
 * Wraps a native transform-complete notification, with no members beyond construction and
 * disposal, so it serves only as a handle passed to observers. Wrappers built on the observer
 * callback path do not own the native object. The public constructor creates one that this wrapper
 * owns and deletes on Dispose.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IHermesTransformCompleteNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IHermesTransformCompleteNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHermesTransformCompleteNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHermesTransformCompleteNotification() {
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
          ZenvoLinPINVOKE.delete_IHermesTransformCompleteNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Allocates a new native notification and takes ownership of it.
  /// </summary>
  public IHermesTransformCompleteNotification() : this(ZenvoLinPINVOKE.new_IHermesTransformCompleteNotification(), true) {
  }

}

}
