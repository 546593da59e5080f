/*
 * Wraps a native conflict manager with four resolveConflicts overloads: no argument, an account,
 * an ICanHaveSyncConflicts item, or an ICanHaveChildren item. Each overload passes this manager's
 * handle, plus the argument's handle if there is one, to its own native entry point. It then
 * rethrows any exception the native call left pending. Disposal matches ISyncConflict: one virtual
 * Dispose shared with the finalizer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncConflictManager : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ISyncConflictManager(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncConflictManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncConflictManager() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ISyncConflictManager(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void resolveConflicts() {
    ZenvoLinPINVOKE.ISyncConflictManager_resolveConflicts__SWIG_0(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void resolveConflicts(IAccount account) {
    // A null argument is not rejected here: getCPtr turns it into a zero handle, which is passed
    // to the native call unchanged.
    ZenvoLinPINVOKE.ISyncConflictManager_resolveConflicts__SWIG_1(swigCPtr, IAccount.getCPtr(account));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void resolveConflicts(ICanHaveSyncConflicts item) {
    ZenvoLinPINVOKE.ISyncConflictManager_resolveConflicts__SWIG_2(swigCPtr, ICanHaveSyncConflicts.getCPtr(item));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void resolveConflicts(ICanHaveChildren item) { 
    ZenvoLinPINVOKE.ISyncConflictManager_resolveConflicts__SWIG_3(swigCPtr, ICanHaveChildren.getCPtr(item));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
