/*
 * Wraps a native boolean item property derived from IItemProperty and overrides getDisplayName to
 * use the boolean-specific native call. Construction gives the base an upcast pointer that it
 * always owns. Dispose releases this class's handle before calling the base Dispose under the same
 * lock.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IItemBooleanProperty : IItemProperty {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal IItemBooleanProperty(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemBooleanProperty_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemBooleanProperty obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemBooleanProperty() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemBooleanProperty(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The base method is virtual, so code holding an IItemProperty reference reaches this native
  /// call whenever the object is an IItemBooleanProperty.
  /// </summary>
  public override SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemBooleanProperty_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
