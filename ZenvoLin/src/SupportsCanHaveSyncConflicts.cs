/*
 * Wraps a native object that holds a bool and an ICanHaveSyncConflicts, read and written through
 * ZenvoLinPINVOKE on the stored handle. With only the internal constructor, instances are created
 * from an existing native pointer, whose ownership is set by the caller. Disposal deletes the
 * native object only when owned, and at most once.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SupportsCanHaveSyncConflicts : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// The caller decides ownership. Passing true makes this wrapper responsible for deleting cPtr.
  /// </summary>
  internal SupportsCanHaveSyncConflicts(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanHaveSyncConflicts obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanHaveSyncConflicts() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // Clearing the flag first means a racing or repeated disposal cannot issue a second
          // delete.
          ZenvoLinPINVOKE.delete_SupportsCanHaveSyncConflicts(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveSyncConflicts_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanHaveSyncConflicts_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanHaveSyncConflicts second {
    set {
      ZenvoLinPINVOKE.SupportsCanHaveSyncConflicts_second_set(swigCPtr, ICanHaveSyncConflicts.getCPtr(value));if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr temp = ZenvoLinPINVOKE.SupportsCanHaveSyncConflicts_second_get(swigCPtr);
      // A zero pointer becomes null. Anything else gets a new wrapper that owns the pointer.
      ICanHaveSyncConflicts ret = (temp == IntPtr.Zero) ? null : new ICanHaveSyncConflicts(temp, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
