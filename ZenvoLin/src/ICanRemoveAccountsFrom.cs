/*
 * Wraps a native object that also serves as an ICanRemoveFrom_IAccount. Its base part is built
 * from an upcast pointer and always owns that pointer. This class keeps its own pointer and
 * ownership flag; Dispose releases the derived pointer first, then lets the base release the
 * upcast one.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanRemoveAccountsFrom : ICanRemoveFrom_IAccount {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanRemoveAccountsFrom(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanRemoveAccountsFrom_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanRemoveAccountsFrom obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanRemoveAccountsFrom() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanRemoveAccountsFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

}

}
