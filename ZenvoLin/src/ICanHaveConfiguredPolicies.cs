/*
 * Wraps a native object through a handle and returns its configured policies as an IContentType.
 * It also returns two Supports values for adding and removing policies. Unlike the other wrappers,
 * it uses the Dispose(bool) pattern, with an ownership flag that subclasses can see.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanHaveConfiguredPolicies : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ICanHaveConfiguredPolicies(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanHaveConfiguredPolicies obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanHaveConfiguredPolicies() {
    // Passes false, and Dispose(bool) ignores the flag, so finalization and explicit disposal
    // release the handle the same way.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // Suppressed only here, after an explicit Dispose; the finalizer path does not call it.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ICanHaveConfiguredPolicies(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual IContentType getConfiguredPolicies() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanHaveConfiguredPolicies_getConfiguredPolicies(swigCPtr);
    IContentType ret = (cPtr == IntPtr.Zero) ? null : new IContentType(cPtr, true);
    return ret;
  }

  public virtual SupportsCanAddPoliciesTo canAddPolicies() {
    SupportsCanAddPoliciesTo ret = new SupportsCanAddPoliciesTo(ZenvoLinPINVOKE.ICanHaveConfiguredPolicies_canAddPolicies(swigCPtr), true);
    return ret;
  }

  public virtual SupportsCanRemovePoliciesFrom canRemovePolicies() {
    SupportsCanRemovePoliciesFrom ret = new SupportsCanRemovePoliciesFrom(ZenvoLinPINVOKE.ICanHaveConfiguredPolicies_canRemovePolicies(swigCPtr), true);
    return ret;
  }

}

}
