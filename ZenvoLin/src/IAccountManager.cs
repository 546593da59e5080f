namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccountManager : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IAccountManager(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IAccountManager obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IAccountManager() {
    // Calling the public Dispose from the finalizer is possible because Dispose takes no disposing
    // argument and only touches the native handle.
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IAccountManager(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      System.GC.SuppressFinalize(this);
    }
  }

  public virtual void getAllAccounts() {
    // Nothing is returned to managed code here. Whatever this call produces stays on the native
    // side.
    ZenvoLinPINVOKE.IAccountManager_getAllAccounts(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual SupportsCanAddAccountsTo supportsCanAddAccounts() {
    // The owning wrapper is built before the pending-exception check, so on an error it is
    // discarded unreturned.
    SupportsCanAddAccountsTo ret = new SupportsCanAddAccountsTo(ZenvoLinPINVOKE.IAccountManager_supportsCanAddAccounts(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SupportsCanRemoveAccountsFrom supportsCanRemoveAccounts() {
    SupportsCanRemoveAccountsFrom ret = new SupportsCanRemoveAccountsFrom(ZenvoLinPINVOKE.IAccountManager_supportsCanRemoveAccounts(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
