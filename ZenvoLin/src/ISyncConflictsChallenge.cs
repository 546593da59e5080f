/*
 * Wraps a native challenge that holds sync conflicts, derived from IChallenge, with its own handle
 * kept alongside the upcast one. Callers can take the conflicts as an owned ISyncConflict_List, or
 * pass an ISyncConflictVisitor to visitConflicts.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncConflictsChallenge : IChallenge {
  private HandleRef swigCPtr;

  internal ISyncConflictsChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ISyncConflictsChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncConflictsChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ISyncConflictsChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual ISyncConflict_List getConflicts() {
    ISyncConflict_List ret = new ISyncConflict_List(ZenvoLinPINVOKE.ISyncConflictsChallenge_getConflicts(swigCPtr), true);
    return ret;
  }

  public virtual void visitConflicts(ISyncConflictVisitor visitor) {
    // The visitor is passed by handle only, so callbacks reach managed overrides only if it was
    // built with the public constructor; pending native errors are rethrown here.
    ZenvoLinPINVOKE.ISyncConflictsChallenge_visitConflicts(swigCPtr, ISyncConflictVisitor.getCPtr(visitor));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
