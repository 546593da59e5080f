/*
 * Wraps a native item-stream object. Each call is forwarded through ZenvoLinPINVOKE using the
 * stored handle, and native results come back as managed wrappers. After most native calls it
 * checks SWIGPendingException and rethrows any error recorded during the call, so native failures
 * surface as managed exceptions. The child-item queries return IOperation wrappers that own their
 * native object, or null when the native side hands back a zero pointer. Disposal deletes the
 * native stream at most once, clears the handle and then runs IPersistent's own disposal.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IItemStream : IPersistent {
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether this wrapper deletes the native stream. It is kept apart from the base's
  /// ownership because the base is always constructed as an owner of the upcast pointer.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base receives the pointer returned by IItemStream_SWIGSmartPtrUpcast with ownership fixed
  /// at true. Only this class's own delete depends on cMemoryOwn.
  /// </summary>
  internal IItemStream(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStream_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so the native call receives a null pointer instead of
  /// the managed side throwing.
  /// </summary>
  internal static HandleRef getCPtr(IItemStream obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemStream() {
    Dispose();
  }

  /// <summary>
  /// The flag is cleared before delete_IItemStream runs, and the handle is reset afterwards. A
  /// second Dispose, or the finalizer after an explicit Dispose, therefore skips the delete.
  /// base.Dispose still runs on every call, even when the handle was already zero.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemStream(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The SyncString is created as owner of the returned native string, so disposing it frees that
  /// copy. The pending-exception check happens after the wrapper is built, so on an error that
  /// wrapper is left to its finalizer.
  /// </summary>
  public virtual SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemStream_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Nothing is returned to the caller. The only visible outcome on the managed side is a rethrown
  /// native error.
  /// </summary>
  public virtual void getTopLevelItems() {
    ZenvoLinPINVOKE.IItemStream_getTopLevelItems(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer becomes null. Any other pointer becomes a new IOperation that owns the native
  /// operation. A null canHaveChildren is passed to the native call as a zero handle.
  /// </summary>
  public virtual IOperation getChildItems(ICanHaveChildren canHaveChildren) {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStream_getChildItems(swigCPtr, ICanHaveChildren.getCPtr(canHaveChildren));
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overload taking an IItemQuery, routed to the __SWIG_0 native entry point. Null and ownership
  /// handling matches getChildItems.
  /// </summary>
  public virtual IOperation getChildItemsByPage(ICanHaveChildren canHaveChildren, IItemQuery query) {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStream_getChildItemsByPage__SWIG_0(swigCPtr, ICanHaveChildren.getCPtr(canHaveChildren), IItemQuery.getCPtr(query));
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Overload taking an IView, routed to the __SWIG_1 native entry point. The arguments alone
  /// choose which of the two paging calls runs.
  /// </summary>
  public virtual IOperation getChildItemsByPage(ICanHaveChildren canHaveChildren, IView view) {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStream_getChildItemsByPage__SWIG_1(swigCPtr, ICanHaveChildren.getCPtr(canHaveChildren), IView.getCPtr(view));
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Continues a paged listing from the supplied cursor. Like the other queries, it yields null on
  /// a zero pointer and an owning IOperation otherwise.
  /// </summary>
  public virtual IOperation getChildItemsByPageContinue(IPageCursor nextPageCursor) {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStream_getChildItemsByPageContinue(swigCPtr, IPageCursor.getCPtr(nextPageCursor));
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the item's handle, or a zero handle for null, and returns nothing to the caller.
  /// </summary>
  public virtual void getParentItem(IItem item) {
    ZenvoLinPINVOKE.IItemStream_getParentItem(swigCPtr, IItem.getCPtr(item));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void getAllLocations() {
    ZenvoLinPINVOKE.IItemStream_getAllLocations(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The native bool is captured first, and a pending native error takes precedence over returning
  /// it.
  /// </summary>
  public virtual bool isDefaultStream() {
    bool ret = ZenvoLinPINVOKE.IItemStream_isDefaultStream(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
