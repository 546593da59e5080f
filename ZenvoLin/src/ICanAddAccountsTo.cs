/*
 * Wraps a native target that accounts can be added to; canAdd turns a provider into an add
 * operation that the inherited add overloads then submit.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class ICanAddAccountsTo : ICanAddTo_IAccount {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanAddAccountsTo(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanAddAccountsTo_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanAddAccountsTo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanAddAccountsTo() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanAddAccountsTo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual AddOperation canAdd(IProvider provider) {
    // A null provider is passed as a zero handle through getCPtr, and the native side decides what
    // that means.
    IntPtr cPtr = ZenvoLinPINVOKE.ICanAddAccountsTo_canAdd(swigCPtr, IProvider.getCPtr(provider));
    // A zero result gives null rather than a wrapper, so callers should check it before passing it
    // to add.
    AddOperation ret = (cPtr == IntPtr.Zero) ? null : new AddOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
