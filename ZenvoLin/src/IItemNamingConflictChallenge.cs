/*
 * Wraps a native naming-conflict challenge so callers can read the conflict and the two items
 * involved. They resolve it by renaming either item or by overwriting the original. It derives
 * from IChallenge, which gets an upcast pointer with the same ownership flag, and it shares that
 * class's swigCMemOwn field. Renames pass a SyncString through getCPtr and then raise any pending
 * native error as an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class IItemNamingConflictChallenge : IChallenge {
  private HandleRef swigCPtr;

  internal IItemNamingConflictChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemNamingConflictChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemNamingConflictChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing swigCMemOwn before base.Dispose leaves the shared flag false when the base class runs
  /// its own cleanup.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemNamingConflictChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public ISyncNamingConflict getNamingConflict() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemNamingConflictChallenge_getNamingConflict(swigCPtr);
    // A zero pointer becomes null; any conflict or item these getters return is owned by its new
    // wrapper.
    ISyncNamingConflict ret = (cPtr == IntPtr.Zero) ? null : new ISyncNamingConflict(cPtr, true);
    return ret;
  }

  public virtual IItem getOriginalItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemNamingConflictChallenge_getOriginalItem(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    return ret;
  }

  public virtual IItem getConflictingItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemNamingConflictChallenge_getConflictingItem(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    return ret;
  }

  public virtual void renameConflictingItem(SyncString newName) {
    // A null newName is passed as a zero handle, because getCPtr returns IntPtr.Zero for null.
    ZenvoLinPINVOKE.IItemNamingConflictChallenge_renameConflictingItem(swigCPtr, SyncString.getCPtr(newName));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void renameOriginalItem(SyncString newName) {
    ZenvoLinPINVOKE.IItemNamingConflictChallenge_renameOriginalItem(swigCPtr, SyncString.getCPtr(newName));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void overwriteOriginalItem() {
    ZenvoLinPINVOKE.IItemNamingConflictChallenge_overwriteOriginalItem(swigCPtr);
  }

}

}
