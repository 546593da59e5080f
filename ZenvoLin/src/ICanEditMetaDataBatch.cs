/*
 * Collects items on a native batch object, one at a time or as an IItem_List, through the add
 * methods. It then starts a metadata edit over the batch with setMetaData, which returns an owning
 * ICancellable or null. Each call rethrows a pending native exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanEditMetaDataBatch : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanEditMetaDataBatch(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanEditMetaDataBatch obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanEditMetaDataBatch() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanEditMetaDataBatch(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void addItemToBatch(IItem item) {
    ZenvoLinPINVOKE.ICanEditMetaDataBatch_addItemToBatch(swigCPtr, IItem.getCPtr(item));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the list's handle in one native call instead of making one call per item.
  /// </summary>
  public virtual void addItemsToBatch(IItem_List items) {
    ZenvoLinPINVOKE.ICanEditMetaDataBatch_addItemsToBatch(swigCPtr, IItem_List.getCPtr(items));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes only the batch's own handle, so the items reach this call solely through what the add
  /// methods put into the native batch.
  /// </summary>
  public virtual ICancellable setMetaData() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanEditMetaDataBatch_setMetaData(swigCPtr);
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
