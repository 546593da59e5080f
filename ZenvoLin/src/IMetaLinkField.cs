/*
 * Wraps a native meta link field for reading: it returns the field's current value and, when
 * native code supplies one, a writable field wrapper.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IMetaLinkField : IField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base keeps an upcast pointer it always owns, and this class tracks its own pointer, which
  /// Dispose releases first.
  /// </summary>
  internal IMetaLinkField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IMetaLinkField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IMetaLinkField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMetaLinkField() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IMetaLinkField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual IMetaLink getValue() {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLinkField_getValue(swigCPtr);
    // A zero native result becomes null; otherwise the new wrapper owns the returned pointer.
    IMetaLink ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IMetaLinkRWField getRWField() {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLinkField_getRWField(swigCPtr);
    // Returns null when native code supplies no writable field.
    IMetaLinkRWField ret = (cPtr == IntPtr.Zero) ? null : new IMetaLinkRWField(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
