/*
 * Wraps a native object handle, exposing its creation and last-modification dates as IDateTime
 * wrappers and deleting the native object on Dispose or finalization when this wrapper owns it.
 */
namespace ZenvoLin {
  using System;
  using System.Runtime.InteropServices;

  public class ICanHaveModificationStats : IDisposable {
    private HandleRef swigCPtr;
    private bool swigCMemOwnBase;

    /// <summary>
    /// cMemoryOwn decides whether Dispose deletes the native object.
    /// </summary>
    internal ICanHaveModificationStats(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwnBase = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// A null wrapper maps to a zero handle, so native calls receive a null pointer.
    /// </summary>
    internal static HandleRef getCPtr(ICanHaveModificationStats obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~ICanHaveModificationStats() {
      Dispose();
    }

    public virtual void Dispose() {
      lock(this) {
        if (swigCPtr.Handle != IntPtr.Zero) {
          if (swigCMemOwnBase) {
            // Clearing the flag before deleting keeps a repeated Dispose or a finalizer run from
            // deleting twice.
            swigCMemOwnBase = false;
            ZenvoLinPINVOKE.delete_ICanHaveModificationStats(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
        GC.SuppressFinalize(this);
      }
    }

    public virtual IDateTime getCreationDate() {
      IntPtr cPtr = ZenvoLinPINVOKE.ICanHaveModificationStats_getCreationDate(swigCPtr);
      // A zero pointer yields null; otherwise the new wrapper owns the returned object, and any
      // pending native exception is thrown after wrapping.
      IDateTime ret = (cPtr == IntPtr.Zero) ? null : new IDateTime(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public virtual IDateTime getLastModificationDate() {
      IntPtr cPtr = ZenvoLinPINVOKE.ICanHaveModificationStats_getLastModificationDate(swigCPtr);
      // Null and ownership handling match getCreationDate.
      IDateTime ret = (cPtr == IntPtr.Zero) ? null : new IDateTime(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }
  }
}
