/*
 * Holds a native object pointer and asks the native side for the item that owns it, returning a
 * new IItem wrapper or null. Dispose, whether called directly or from the finalizer, frees the
 * native object only if this wrapper owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanHaveOwner : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ICanHaveOwner(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanHaveOwner obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanHaveOwner() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_ICanHaveOwner(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IItem getOwner() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanHaveOwner_getOwner(swigCPtr);
    // A zero pointer means there is no owner. A non-zero pointer gets an IItem wrapper that owns
    // the native object and frees it later.
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
