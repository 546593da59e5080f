/*
 * Wraps a native object that can be asked to request a credential reset for a SyncString URL.
 * Whether Dispose deletes the native object depends on the ownership flag, but the handle is
 * zeroed either way.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanRequestCredentialReset : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanRequestCredentialReset(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanRequestCredentialReset obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanRequestCredentialReset() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanRequestCredentialReset(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void requestReset(SyncString URL) {
    // The URL crosses to native code as the handle from SyncString.getCPtr, not as a managed
    // string.
    ZenvoLinPINVOKE.ICanRequestCredentialReset_requestReset(swigCPtr, SyncString.getCPtr(URL));
    // Any error left pending by the native call is thrown here before the method returns.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
