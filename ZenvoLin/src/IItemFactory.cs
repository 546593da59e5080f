/*
 * Managed handle to a native item factory that creates or loads items by path, by numeric id, or
 * by a list of ids. Each method passes its arguments to native code, wraps the result, then
 * rethrows any exception the native side left pending; the single-item methods return null when
 * native code returns a zero pointer. The methods are virtual, and Dispose releases the factory
 * when owned.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemFactory : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IItemFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemFactory() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IItemFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IItem CreateItemFromPath(SyncString itemPath) {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemFactory_CreateItemFromPath(swigCPtr, SyncString.getCPtr(itemPath));
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);       
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IItem LoadItemById(int id) {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemFactory_LoadItemById(swigCPtr, id);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);       
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native result is always wrapped in an owning IItem_List, so this method returns a list
  /// object rather than null unless it throws.
  /// </summary>
  public virtual IItem_List LoadItemsById(Int_List ids) {
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemFactory_LoadItemsById(swigCPtr, Int_List.getCPtr(ids)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
