/*
 * Middle layer between IContentTypeBase and the settings object: it adds field visiting and
 * hidden-field listing, each forwarded to native code with a pending-exception check after the
 * call. The constructor upcasts the pointer for the base and always gives the base ownership,
 * while this level's own flag follows the caller. Dispose deletes this level's pointer if it is
 * owned, zeroes it, then calls the base Dispose.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IContentType : IContentTypeBase {
  private HandleRef swigCPtr;
  internal static HandleRef getCPtr(IContentType obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  public virtual void visitFields(IFieldVisitor visitor) {
    ZenvoLinPINVOKE.IContentType_visitFields(swigCPtr, IFieldVisitor.getCPtr(visitor));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitHiddenFields(IFieldVisitor visitor) {
    ZenvoLinPINVOKE.IContentType_visitHiddenFields(swigCPtr, IFieldVisitor.getCPtr(visitor));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned list is always built with ownership and is not checked for a zero pointer.
  /// </summary>
  public virtual IField_List getHiddenFields() {
    IField_List ret = new IField_List(ZenvoLinPINVOKE.IContentType_getHiddenFields(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base receives true, so the root level deletes its upcast pointer on Dispose even when
  /// cMemoryOwn is false.
  /// </summary>
  internal IContentType(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IContentType_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  ~IContentType() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IContentType(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }
}

}
