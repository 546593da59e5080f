/*
 * Wraps a native object and fetches the users who created it and who last modified it. Each getter
 * turns the returned native pointer into an owning IUser wrapper, or null when the pointer is
 * zero. It then rethrows any native exception that was left pending.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanHaveUserModificationStats : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanHaveUserModificationStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanHaveUserModificationStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanHaveUserModificationStats() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes the native object. A non-owning wrapper just forgets its
        // pointer.
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanHaveUserModificationStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IUser getCreatedByUser() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanHaveUserModificationStats_getCreatedByUser(swigCPtr);
    IUser ret = (cPtr == IntPtr.Zero) ? null : new IUser(cPtr, true);
    // The pending check runs after the wrapper is built, so a pending exception is thrown even
    // when a user pointer came back.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IUser getLastModifiedByUser() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanHaveUserModificationStats_getLastModifiedByUser(swigCPtr);
    IUser ret = (cPtr == IntPtr.Zero) ? null : new IUser(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
