/*
 * Wraps a native numeric item property derived from IItemProperty and overrides getDisplayName to
 * read the name from the native number property. Ownership and disposal follow the same two-handle
 * pattern: the base owns the upcast pointer, and swigCPtr follows cMemoryOwn.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class IItemNumberProperty : IItemProperty {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IItemNumberProperty(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemNumberProperty_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemNumberProperty obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemNumberProperty() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemNumberProperty(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public override SyncString getDisplayName() {
    // The result is wrapped without a zero-pointer check and owned by the new SyncString; any
    // pending native error is rethrown after wrapping.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemNumberProperty_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
