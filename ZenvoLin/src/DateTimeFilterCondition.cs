/*
 * Wraps a native date-time filter condition: the public constructor creates the native object and
 * owns it, and Dispose or the finalizer deletes it at most once.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class DateTimeFilterCondition : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal DateTimeFilterCondition(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(DateTimeFilterCondition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DateTimeFilterCondition() {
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
          // The ownership flag is cleared before the delete, so a later Dispose or finalizer run
          // skips it.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_DateTimeFilterCondition(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public DateTimeFilterCondition() : this(ZenvoLinPINVOKE.new_DateTimeFilterCondition(), true) {
  }

}

}
