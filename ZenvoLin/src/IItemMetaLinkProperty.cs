/*
 * Wraps a native link property derived from IItemProperty and exposes its Url as a string property
 * wrapper. It keeps two handles. The base receives an upcast pointer that it always owns, while
 * swigCPtr holds the derived pointer, whose ownership follows cMemoryOwn.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class IItemMetaLinkProperty : IItemProperty {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IItemMetaLinkProperty(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemMetaLinkProperty_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemMetaLinkProperty obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemMetaLinkProperty() {
    Dispose();
  }

  /// <summary>
  /// Releases the derived handle first and then calls base.Dispose; the finalizer takes this same
  /// path.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemMetaLinkProperty(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public IItemStringProperty Url {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemMetaLinkProperty_Url_get(swigCPtr);
      IItemStringProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemStringProperty(cPtr, true);
      // A native error recorded during the call is rethrown here as a managed exception.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

}
