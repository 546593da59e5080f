/*
 * Wraps a native object whose single call switches whether files are taken offline, passing the
 * bool straight through ZenvoLinPINVOKE. Its lifetime follows the IPersistent pattern: the base
 * always gets an upcast pointer with ownership true, while cMemoryOwn decides only whether this
 * layer deletes.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanTakeFilesOffline : IPersistent {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanTakeFilesOffline(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanTakeFilesOffline_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so callers can pass null through to native code without
  /// checking it first.
  /// </summary>
  internal static HandleRef getCPtr(ICanTakeFilesOffline obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanTakeFilesOffline() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanTakeFilesOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void setTakeFilesOffline(bool offline) {
    ZenvoLinPINVOKE.ICanTakeFilesOffline_setTakeFilesOffline(swigCPtr, offline);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
