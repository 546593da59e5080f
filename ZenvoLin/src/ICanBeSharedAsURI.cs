/*
 * Adds URI sharing on top of ICanBeShared in the same two-handle form as the attachment wrapper:
 * this class's handle plus the base's upcast handle. getCurrentShareableUri returns a new owning
 * IMetaLink, or null when the native side returns a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanBeSharedAsURI : ICanBeShared {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanBeSharedAsURI(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanBeSharedAsURI_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanBeSharedAsURI obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanBeSharedAsURI() {
    Dispose();
  }

  /// <summary>
  /// Frees this class's handle first, then calls base.Dispose, which releases the upcast handle in
  /// the same way.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanBeSharedAsURI(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual IMetaLink getCurrentShareableUri() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanBeSharedAsURI_getCurrentShareableUri(swigCPtr);
    IMetaLink ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
