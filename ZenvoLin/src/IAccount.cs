/*
 * Managed view of a native account, layered on IPersistent through an upcast pointer. Each method
 * forwards to a native entry point and then rethrows any exception the native side left pending,
 * so failures surface as managed exceptions after the call. Object results are wrapped in new
 * owning wrappers, with a zero pointer giving null. Disposal releases the account handle first and
 * then the IPersistent handle.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAccount : IPersistent {
  /// <summary>
  /// Raw account pointer; the base class keeps the upcast pointer in its own field.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Covers swigCPtr only; the base tracks its own flag, so the two handles are released
  /// independently.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base is always told it owns the upcast pointer, whatever cMemoryOwn is; only deletion of
  /// the account pointer follows the caller's flag.
  /// </summary>
  internal IAccount(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAccount_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal new static HandleRef getCPtr(IAccount obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer calls the public Dispose, which suppresses further finalization and disposes the
  /// base part too.
  /// </summary>
  ~IAccount() {
    Dispose();
  }

  /// <summary>
  /// Inside one lock: delete the account handle if owned, clear it even when not owned, then
  /// dispose the IPersistent part. A second call is harmless because the cleared handle fails the
  /// first check and the base repeats the same guard.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwnDerived) {
        swigCMemOwnDerived = false;
        ZenvoLinPINVOKE.delete_IAccount(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual IProvider getProvider() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccount_getProvider(swigCPtr);
    IProvider ret = (cPtr == IntPtr.Zero) ? null : new IProvider(cPtr, true);
    // The wrapper is built before the pending check, so when an exception is pending the new
    // wrapper is dropped without being returned.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAccount_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// These argument-less void calls return nothing; only a pending native exception is reported
  /// back to the caller.
  /// </summary>
  public virtual void setDisplayName() {
    ZenvoLinPINVOKE.IAccount_setDisplayName(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void getAccountSettings() {
    ZenvoLinPINVOKE.IAccount_getAccountSettings(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setAccountSettings() {
    ZenvoLinPINVOKE.IAccount_setAccountSettings(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void getAuthenticationSettings() {
    ZenvoLinPINVOKE.IAccount_getAuthenticationSettings(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setAuthenticationSettings() {
    ZenvoLinPINVOKE.IAccount_setAuthenticationSettings(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool isAuthenticated() {
    bool ret = ZenvoLinPINVOKE.IAccount_isAuthenticated(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IItemStream getDefaultItemStream() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAccount_getDefaultItemStream(swigCPtr);
    IItemStream ret = (cPtr == IntPtr.Zero) ? null : new IItemStream(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native call writes the capability pointer through cPtr; the finally block assigns
  /// canRequest even when a pending exception is thrown, so the caller's variable ends as an owning
  /// wrapper or null either way.
  /// </summary>
  public virtual bool supportCanRequestCredentialReset(ref ICanRequestCredentialReset canRequest) {
    IntPtr cPtr = IntPtr.Zero;
    try {
      bool ret = ZenvoLinPINVOKE.IAccount_supportCanRequestCredentialReset__SWIG_0(swigCPtr, ref cPtr);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } finally {
      canRequest = (cPtr == IntPtr.Zero) ? null : new ICanRequestCredentialReset(cPtr, true);
    }
  }

  /// <summary>
  /// Same as the overload above, with the content type passed as a handle; a null authContenType
  /// reaches native code as a zero handle.
  /// </summary>
  public virtual bool supportCanRequestCredentialReset(IAuthContentType authContenType, ref ICanRequestCredentialReset canRequest) {
    IntPtr cPtr = IntPtr.Zero;
    try {
      bool ret = ZenvoLinPINVOKE.IAccount_supportCanRequestCredentialReset__SWIG_1(swigCPtr, IAuthContentType.getCPtr(authContenType), ref cPtr);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } finally {
      canRequest = (cPtr == IntPtr.Zero) ? null : new ICanRequestCredentialReset(cPtr, true);
    }
  }

  public virtual bool isSslVerifyCert() {
    bool ret = ZenvoLinPINVOKE.IAccount_isSslVerifyCert(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setIsSslVerifyCert() {
    ZenvoLinPINVOKE.IAccount_setIsSslVerifyCert(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool isUseSharedCredentials() {
    bool ret = ZenvoLinPINVOKE.IAccount_isUseSharedCredentials(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool canSetIsUseSharedCredentials() {
    bool ret = ZenvoLinPINVOKE.IAccount_canSetIsUseSharedCredentials(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool setIsUseSharedCredentials(bool enable) {
    bool ret = ZenvoLinPINVOKE.IAccount_setIsUseSharedCredentials(swigCPtr, enable);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int getSyncInterval() {
    int ret = ZenvoLinPINVOKE.IAccount_getSyncInterval(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No zero check is made, so the result is always a non-null value wrapper that owns the native
  /// result.
  /// </summary>
  public virtual SupportsCanSetSyncInterval supportsCanSetSyncInterval() {
    SupportsCanSetSyncInterval ret = new SupportsCanSetSyncInterval(ZenvoLinPINVOKE.IAccount_supportsCanSetSyncInterval(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SupportsCanGetItemFromString supportsCanGetItemFromString() {
    SupportsCanGetItemFromString ret = new SupportsCanGetItemFromString(ZenvoLinPINVOKE.IAccount_supportsCanGetItemFromString(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void getWebIdentity() {
    ZenvoLinPINVOKE.IAccount_getWebIdentity(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
