/*
 * Wraps a native object through a handle and exposes getURIToViewableWebPage. That method returns
 * a new IMetaLink that owns its native object, or null when the native side returns a zero
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanBeViewedAsWebPage : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanBeViewedAsWebPage(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanBeViewedAsWebPage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose. After an explicit Dispose, SuppressFinalize keeps the finalizer
  /// from running, and the zeroed handle turns any repeat call into a no-op.
  /// </summary>
  ~ICanBeViewedAsWebPage() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanBeViewedAsWebPage(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IMetaLink getURIToViewableWebPage() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanBeViewedAsWebPage_getURIToViewableWebPage(swigCPtr);
    IMetaLink ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
