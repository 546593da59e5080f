/*
 * Wraps a native configuration manager: it reports whether a transform is in progress, returns the
 * user agent string and triggers a web-identity request. Ownership of the native object is fixed
 * at construction. Dispose releases the object at most once, guarded by the lock and by clearing
 * the handle.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IHermesConfigManager : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IHermesConfigManager(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHermesConfigManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHermesConfigManager() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHermesConfigManager(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each call queries native state afresh, because nothing is cached on the managed side.
  /// </summary>
  public virtual bool isTransforming() {
    bool ret = ZenvoLinPINVOKE.IHermesConfigManager_isTransforming(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getUserAgent() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHermesConfigManager_getUserAgent(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Nothing is returned to the caller. The only result visible here is a pending native error,
  /// which is rethrown as a managed exception.
  /// </summary>
  public virtual void getWebIdentity() {
    ZenvoLinPINVOKE.IHermesConfigManager_getWebIdentity(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
