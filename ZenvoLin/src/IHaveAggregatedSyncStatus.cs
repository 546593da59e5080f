/*
 * Holds a native object that reports an aggregated sync status: whether it has been taken offline,
 * as one of three OfflineStatus values, and an integer for pending changes. Both queries call
 * native code with the held handle and rethrow any queued native error. Disposal frees the native
 * object only when this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHaveAggregatedSyncStatus : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHaveAggregatedSyncStatus(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHaveAggregatedSyncStatus obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHaveAggregatedSyncStatus() {
	// Calls the public Dispose, which is harmless to repeat because it clears ownership and the
	// handle.
	Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHaveAggregatedSyncStatus(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual OfflineStatus hasTakenOffline() {
    // The native int is cast straight to the enum; a number other than 0, 1 or 2 still casts
    // without error and yields an unnamed value.
    OfflineStatus ret = (OfflineStatus)ZenvoLinPINVOKE.IHaveAggregatedSyncStatus_hasTakenOffline(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int hasPendingChange() {
    int ret = ZenvoLinPINVOKE.IHaveAggregatedSyncStatus_hasPendingChange(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The numbers must match the native values, because hasTakenOffline casts the raw number without
  /// any mapping.
  /// </summary>
  public enum OfflineStatus {
    kOfflineStatusAll = 0,
    kOfflineStatusPartial = 1,
    kOfflineStatusNone = 2
  }

}

}
