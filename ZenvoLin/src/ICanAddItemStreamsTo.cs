/*
 * Wraps a native target that item streams can be added to, offering two canAdd forms, with or
 * without a stream name, that each yield an add operation for the inherited add overloads to
 * submit.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddItemStreamsTo : ICanAddTo_IItemStream {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanAddItemStreamsTo(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanAddItemStreamsTo_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanAddItemStreamsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanAddItemStreamsTo() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanAddItemStreamsTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Calls the named native overload; the name is passed by handle, and a null name becomes a zero
  /// handle.
  /// </summary>
  public virtual AddOperation canAdd(SyncString streamName) {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddItemStreamsTo_canAdd__SWIG_0(swigCPtr, SyncString.getCPtr(streamName));
    AddOperation ret = (cPtr == IntPtr.Zero) ? null : new AddOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Calls the second native overload, which takes no stream name; like the named form it returns
  /// null for a zero pointer.
  /// </summary>
  public virtual AddOperation canAdd() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddItemStreamsTo_canAdd__SWIG_1(swigCPtr);
    AddOperation ret = (cPtr == IntPtr.Zero) ? null : new AddOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
