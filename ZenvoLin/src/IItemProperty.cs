/*
 * Wraps a native item property, returning its display name and comparing properties by native
 * equality. Dispose deletes the native object only when owned and clears the handle, so repeated
 * calls are harmless.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IItemProperty : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IItemProperty(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemProperty obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemProperty() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IItemProperty(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The same reference returns true at once via object.Equals. Otherwise native code decides,
  /// called on o with this as the argument. Any object that is not an IItemProperty, including
  /// null, gives false.
  /// </summary>
  public override bool Equals(object o) {
    if (base.Equals(o)) return true; 
    if (o is IItemProperty) return (o as IItemProperty)._eq(this); 
    return false;
  }

  public virtual SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemProperty_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private bool _eq(IItemProperty prop) {
    // A null prop reaches native code as a zero pointer through getCPtr.
    bool ret = ZenvoLinPINVOKE.IItemProperty__eq(swigCPtr, IItemProperty.getCPtr(prop));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
