/*
 * Wraps a native object through a handle and reads file details from it: name and extension as new
 * owning SyncString wrappers, and size as an int. Each value comes from a separate native call,
 * and a pending native exception is rethrown after each one.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanHaveFileStats : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanHaveFileStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanHaveFileStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanHaveFileStats() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanHaveFileStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual SyncString getFileName() {
    // There is no zero check here: a SyncString is always built around whatever handle comes back.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.ICanHaveFileStats_getFileName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getFileExtension() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.ICanHaveFileStats_getFileExtension(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int getFileSize() {
    // The size comes back as a 32-bit int, exactly as native code returns it.
    int ret = ZenvoLinPINVOKE.ICanHaveFileStats_getFileSize(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
