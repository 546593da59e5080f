/*
 * Wraps a native object that reports three sync states: taken offline, pending change and
 * conflict. Each state is a BoolPlus value cast from the native int. Dispose deletes the native
 * object only when this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHaveSyncStatus : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHaveSyncStatus(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHaveSyncStatus obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHaveSyncStatus() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHaveSyncStatus(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A three-valued flag. kBoolPlusFalse is 0, kBoolPlusTrue follows at 1, and
  /// kBoolPlusNotApplicable is -1. True is an alias with the same value, 1, as kBoolPlusTrue.
  /// </summary>
  public enum BoolPlus {
    kBoolPlusFalse = 0,
    kBoolPlusTrue,
    kBoolPlusNotApplicable = -1,
    True = kBoolPlusTrue
  }

  /// <summary>
  /// The native int is cast without a range check, so a value other than -1, 0 or 1 arrives as an
  /// unnamed BoolPlus. Compare against kBoolPlusTrue rather than treating any nonzero value as
  /// true, because kBoolPlusNotApplicable is -1.
  /// </summary>
  public virtual BoolPlus hasTakenOffline() {
    BoolPlus ret = (BoolPlus)ZenvoLinPINVOKE.IHaveSyncStatus_hasTakenOffline(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual BoolPlus hasPendingChange() {
    BoolPlus ret = (BoolPlus)ZenvoLinPINVOKE.IHaveSyncStatus_hasPendingChange(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual BoolPlus hasConflict() {
    BoolPlus ret = (BoolPlus)ZenvoLinPINVOKE.IHaveSyncStatus_hasConflict(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
