/*
 * Extends the meta link field wrapper with write access: setting a value, reporting whether null
 * values are supported, and fetching constraints. Its Dispose releases its own pointer, then
 * passes up through IMetaLinkField so each base releases its own in turn.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IMetaLinkRWField : IMetaLinkField {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IMetaLinkRWField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IMetaLinkRWField_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IMetaLinkRWField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMetaLinkRWField() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IMetaLinkRWField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual void setValue(IMetaLink value) {
    // A null value goes to native code as a zero pointer through IMetaLink.getCPtr.
    ZenvoLinPINVOKE.IMetaLinkRWField_setValue(swigCPtr, IMetaLink.getCPtr(value));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual ICanSetToNull supportsNullValues() {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLinkRWField_supportsNullValues(swigCPtr);
    // Returns null when native code yields no object; otherwise the new ICanSetToNull wrapper owns
    // the pointer.
    ICanSetToNull ret = (cPtr == IntPtr.Zero) ? null : new ICanSetToNull(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IMetaLinkFieldConstraints getConstraints() {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLinkRWField_getConstraints(swigCPtr);
    // Follows the same rule: a zero pointer gives null, anything else gives an owning constraints
    // wrapper.
    IMetaLinkFieldConstraints ret = (cPtr == IntPtr.Zero) ? null : new IMetaLinkFieldConstraints(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
