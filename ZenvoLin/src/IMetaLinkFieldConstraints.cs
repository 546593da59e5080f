/*
 * Wraps native constraints for a meta link field and exposes the list of valid protocols.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IMetaLinkFieldConstraints : IFieldConstraints {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base gets an upcast pointer it always owns; this class's own pointer is released first in
  /// Dispose.
  /// </summary>
  internal IMetaLinkFieldConstraints(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IMetaLinkFieldConstraints_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IMetaLinkFieldConstraints obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMetaLinkFieldConstraints() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IMetaLinkFieldConstraints(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual SyncString_List getValidProtocols() {
    // The list wrapper owns the native result and, unlike the pointer-returning getters in the
    // field classes, is built without a zero check.
    SyncString_List ret = new SyncString_List(ZenvoLinPINVOKE.IMetaLinkFieldConstraints_getValidProtocols(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
