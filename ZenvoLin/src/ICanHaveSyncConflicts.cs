/*
 * Wraps a native object that reports and resolves synchronization conflicts. Each call passes the
 * held pointer to a native function. It then rethrows any exception that the native side left
 * pending before returning.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanHaveSyncConflicts : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanHaveSyncConflicts(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    // The HandleRef keeps this wrapper reachable during each native call, so the finalizer cannot
    // free the pointer in the middle of a call.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanHaveSyncConflicts obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanHaveSyncConflicts() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // The handle is cleared after the first run. Later Dispose calls, including the one from the
      // finalizer, then skip native deletion.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanHaveSyncConflicts(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual bool hasSyncConflicts() {
    bool ret = ZenvoLinPINVOKE.ICanHaveSyncConflicts_hasSyncConflicts(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void resolveSyncConflicts() {
    ZenvoLinPINVOKE.ICanHaveSyncConflicts_resolveSyncConflicts(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
