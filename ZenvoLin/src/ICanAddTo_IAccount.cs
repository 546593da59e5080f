/*
 * Base wrapper for native account targets that submits add operations, either one at a time or as
 * a list, and returns a handle through which the submitted work can be cancelled.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddTo_IAccount : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// Stores the pointer in a HandleRef tied to this object so the wrapper stays reachable while a
  /// native call is using it.
  /// </summary>
  internal ICanAddTo_IAccount(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanAddTo_IAccount obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanAddTo_IAccount() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanAddTo_IAccount(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The list overload submits all operations in one native call and returns a single cancellable
  /// handle for them.
  /// </summary>
  public virtual ICancellable add(AddOperation_List addOps) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddTo_IAccount_add__SWIG_0(swigCPtr, AddOperation_List.getCPtr(addOps));
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ICancellable add(AddOperation addOp) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddTo_IAccount_add__SWIG_1(swigCPtr, AddOperation.getCPtr(addOp));
    ICancellable ret = (cPtr == IntPtr.Zero) ? null : new ICancellable(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
