/*
 * Wraps a native notification that carries a list of items and a stream, and fetches each through
 * a native call on the held handle. The handle is released once in Dispose, which runs either
 * explicitly or from the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemsGetItemsNotification : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemsGetItemsNotification(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemsGetItemsNotification obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemsGetItemsNotification() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Clearing ownership first keeps the native delete from running twice.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemsGetItemsNotification(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IItem_List getItems() {
    // The list result is wrapped with no null check and with true as its ownership flag.
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemsGetItemsNotification_getItems(swigCPtr), true);
    return ret;
  }

  public virtual IItemStream getStream() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemsGetItemsNotification_getStream(swigCPtr);
    // A zero pointer means there is no stream, and the method returns null.
    IItemStream ret = (cPtr == IntPtr.Zero) ? null : new IItemStream(cPtr, true);
    return ret;
  }

}

}
