/*
 * Wraps a native error notification for a failed get-children call, exposing its error message and
 * related operation. Like its sibling wrappers, it keeps its own native pointer and passes an
 * upcast one to the base class.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsGetChildrenErrorNotification : IItemsNotification {
  private HandleRef swigCPtr;

  internal IItemsGetChildrenErrorNotification(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsGetChildrenErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsGetChildrenErrorNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes; a non-owning one just drops its handle.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsGetChildrenErrorNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  public virtual SyncString getErrorMessage() {
    // The result is wrapped as an owning SyncString with no zero-pointer check, unlike
    // getOperation.
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemsGetChildrenErrorNotification_getErrorMessage(swigCPtr), true);
    return ret;
  }

  public virtual IOperation getOperation() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsGetChildrenErrorNotification_getOperation(swigCPtr);
    // A zero pointer from the native side becomes null.
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    return ret;
  }

}

}
