/*
 * Wraps a native object through a handle and forwards getItemFromString. That method passes a
 * SyncString by handle and returns nothing to managed code, so a native failure surfaces only as
 * the rethrown pending exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanGetItemFromString : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanGetItemFromString(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanGetItemFromString obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanGetItemFromString() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanGetItemFromString(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// cecLocString is passed by its handle from SyncString.getCPtr, and this method keeps no
  /// reference to it.
  /// </summary>
  public virtual void getItemFromString(SyncString cecLocString) {
    ZenvoLinPINVOKE.ICanGetItemFromString_getItemFromString(swigCPtr, SyncString.getCPtr(cecLocString));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
