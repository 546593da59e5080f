/*
 * Managed handle to a native metadata error, giving the item the error concerns and its message.
 * Both accessors wrap the native result first and then rethrow any exception left pending by
 * native code; getItem returns null for a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemMetaDataError : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IItemMetaDataError(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemMetaDataError obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemMetaDataError() {
    Dispose();
  }

  /// <summary>
  /// The finalizer calls this same method, so the zero-handle check makes a second run skip the
  /// native delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IItemMetaDataError(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IItem getItem() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemMetaDataError_getItem(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);       
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The message always comes back as a new owning SyncString, never null, unless an exception is
  /// thrown.
  /// </summary>
  public virtual SyncString getErrorMessage() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemMetaDataError_getErrorMessage(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
