/*
 * Root of the content-type wrapper chain: it holds the base pointer and returns the type's name
 * and field list as wrappers with ownership set. It checks for a pending native exception after
 * each call. Dispose deletes the pointer once if it is owned, zeroes it and suppresses
 * finalization. The finalizer calls the same virtual Dispose, so the derived levels release first.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IContentTypeBase : IDisposable {
  private HandleRef swigCPtr;
  internal static HandleRef getCPtr(IContentTypeBase obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  public virtual SyncString getName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IContentTypeBase_getName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IField_List getFields() {
    IField_List ret = new IField_List(ZenvoLinPINVOKE.IContentTypeBase_getFields(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The IContentType constructor passes true here, so through that path this level always deletes
  /// its pointer on Dispose.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IContentTypeBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  ~IContentTypeBase() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IContentTypeBase(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

}
