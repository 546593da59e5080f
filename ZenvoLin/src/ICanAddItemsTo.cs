/*
 * Wraps a native target for items: a caller can make an addable copy of an existing item, then add
 * it alone or add a list in one call.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddItemsTo : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanAddItemsTo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanAddItemsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanAddItemsTo() {
    Dispose();
  }

  /// <summary>
  /// Clears the handle under a lock so a second call, or the finalizer after an explicit call,
  /// finds a zero handle and deletes nothing twice.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanAddItemsTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IItem createAddableItemCopy(IItem originalItem) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddItemsTo_createAddableItemCopy(swigCPtr, IItem.getCPtr(originalItem));
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike its neighbours this method is not virtual, so a subclass cannot override it.
  /// </summary>
  public void addItem(IItem item) {
    ZenvoLinPINVOKE.ICanAddItemsTo_addItem(swigCPtr, IItem.getCPtr(item));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The list is handed over by handle; passing null sends a zero handle.
  /// </summary>
  public virtual void addItems(IItem_List items) {
    ZenvoLinPINVOKE.ICanAddItemsTo_addItems(swigCPtr, IItem_List.getCPtr(items));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
