/*
 * Base wrapper for the Hermes service interface: it holds one native handle and forwards
 * lifecycle, observer registration, sync control and manager lookups to the native IHermes entry
 * points. Hermes overrides every forwarding method but getAPIVersion to call its own entry points.
 * Manager getters wrap each result in a new owning wrapper or return null for a zero pointer.
 * Unlike the other wrappers, disposal never deletes the native object: an owned handle raises an
 * exception instead, so disposable instances are created without ownership or have the flag
 * cleared first.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHermes : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Protected so Hermes can clear it before calling into this Dispose(bool).
  /// </summary>
  protected bool swigCMemOwn;

  internal IHermes(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Static so it can accept null: a null wrapper yields a zero handle.
  /// </summary>
  internal static HandleRef getCPtr(IHermes obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer passes false, but the body never reads the disposing flag.
  /// </summary>
  ~IHermes() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// For an owned, non-zero handle this clears the flag and throws MethodAccessException, leaving
  /// swigCPtr set; a retry then sees the flag false and only clears the handle. Unowned wrappers,
  /// such as those from HermesFactory.instance, take the quiet path.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// This is the one forwarder Hermes leaves to this class, so on a Hermes it runs against the
  /// upcast handle.
  /// </summary>
  public virtual IVersion getAPIVersion() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getAPIVersion(swigCPtr);
    IVersion ret = (cPtr == IntPtr.Zero) ? null : new IVersion(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null observers are passed as zero handles; each register and unregister method below maps its
  /// argument through that observer type's getCPtr.
  /// </summary>
  public virtual void initialize(IAppObserver observer) {
    ZenvoLinPINVOKE.IHermes_initialize(swigCPtr, IAppObserver.getCPtr(observer));
  }

  public virtual void shutdown() {
    ZenvoLinPINVOKE.IHermes_shutdown(swigCPtr);
  }

  public virtual void registerAppObserver(IAppObserver observer) {
    ZenvoLinPINVOKE.IHermes_registerAppObserver(swigCPtr, IAppObserver.getCPtr(observer));
  }

  public virtual void unregisterAppObserver(IAppObserver observer) {
    ZenvoLinPINVOKE.IHermes_unregisterAppObserver(swigCPtr, IAppObserver.getCPtr(observer));
  }

  public virtual void registerAccountObserver(IAccountObserver observer) {
    ZenvoLinPINVOKE.IHermes_registerAccountObserver(swigCPtr, IAccountObserver.getCPtr(observer));
  }

  public virtual void unregisterAccountObserver(IAccountObserver observer) {
    ZenvoLinPINVOKE.IHermes_unregisterAccountObserver(swigCPtr, IAccountObserver.getCPtr(observer));
  }

  public virtual void registerItemStreamObserver(IItemStreamObserver observer) {
    ZenvoLinPINVOKE.IHermes_registerItemStreamObserver(swigCPtr, IItemStreamObserver.getCPtr(observer));
  }

  public virtual void unregisterItemStreamObserver(IItemStreamObserver observer) {
    ZenvoLinPINVOKE.IHermes_unregisterItemStreamObserver(swigCPtr, IItemStreamObserver.getCPtr(observer));
  }

  public virtual void registerItemObserver(IItemObserver observer) {
    ZenvoLinPINVOKE.IHermes_registerItemObserver(swigCPtr, IItemObserver.getCPtr(observer));
  }

  public virtual void unregisterItemObserver(IItemObserver observer) {
    ZenvoLinPINVOKE.IHermes_unregisterItemObserver(swigCPtr, IItemObserver.getCPtr(observer));
  }

  public virtual void registerSyncObserver(ISyncObserver observer) {
    ZenvoLinPINVOKE.IHermes_registerSyncObserver(swigCPtr, ISyncObserver.getCPtr(observer));
  }

  public virtual void unregisterSyncObserver(ISyncObserver observer) {
    ZenvoLinPINVOKE.IHermes_unregisterSyncObserver(swigCPtr, ISyncObserver.getCPtr(observer));
  }

  public virtual void registerHermesConfigObserver(IHermesConfigObserver observer) {
    ZenvoLinPINVOKE.IHermes_registerHermesConfigObserver(swigCPtr, IHermesConfigObserver.getCPtr(observer));
  }

  public virtual void unregisterHermesConfigObserver(IHermesConfigObserver observer) {
    ZenvoLinPINVOKE.IHermes_unregisterHermesConfigObserver(swigCPtr, IHermesConfigObserver.getCPtr(observer));
  }

  /// <summary>
  /// The provider list wrapper is created unconditionally and owns the native list.
  /// </summary>
  public virtual IProvider_List getServiceProviders() {
    IProvider_List ret = new IProvider_List(ZenvoLinPINVOKE.IHermes_getServiceProviders(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Each call creates a new owning wrapper, and the result is null when native code returns a zero
  /// pointer.
  /// </summary>
  public virtual IAccountManager getAccountManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getAccountManager(swigCPtr);
    IAccountManager ret = (cPtr == IntPtr.Zero) ? null : new IAccountManager(cPtr, true);
    return ret;
  }

  public virtual IStreamManager getStreamManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getStreamManager(swigCPtr);
    IStreamManager ret = (cPtr == IntPtr.Zero) ? null : new IStreamManager(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Sync control forwards with no arguments, no result and no pending-exception check.
  /// </summary>
  public virtual void startSync() {
    ZenvoLinPINVOKE.IHermes_startSync(swigCPtr);
  }

  public virtual void stopSync() {
    ZenvoLinPINVOKE.IHermes_stopSync(swigCPtr);
  }

  public virtual ISyncManager getSyncManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getSyncManager(swigCPtr);
    ISyncManager ret = (cPtr == IntPtr.Zero) ? null : new ISyncManager(cPtr, true);
    return ret;
  }

  public virtual ISyncConflictManager getSyncConflictManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getSyncConflictManager(swigCPtr);
    ISyncConflictManager ret = (cPtr == IntPtr.Zero) ? null : new ISyncConflictManager(cPtr, true);
    return ret;
  }

  public virtual IBehaviorConsultant getBehaviorConsultant() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getBehaviorConsultant(swigCPtr);
    IBehaviorConsultant ret = (cPtr == IntPtr.Zero) ? null : new IBehaviorConsultant(cPtr, true);
    return ret;
  }

  public virtual IItemFactory getItemFactory() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getItemFactory(swigCPtr);
    IItemFactory ret = (cPtr == IntPtr.Zero) ? null : new IItemFactory(cPtr, true);
    return ret;
  }

  public virtual IViewManager getViewManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getViewManager(swigCPtr);
    IViewManager ret = (cPtr == IntPtr.Zero) ? null : new IViewManager(cPtr, true);
    return ret;
  }

  public virtual IQueryManager getQueryManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getQueryManager(swigCPtr);
    IQueryManager ret = (cPtr == IntPtr.Zero) ? null : new IQueryManager(cPtr, true);
    return ret;
  }

  public virtual ILogger getLogger() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHermes_getLogger(swigCPtr);
    ILogger ret = (cPtr == IntPtr.Zero) ? null : new ILogger(cPtr, true);
    return ret;
  }

  public virtual void setAppUserSettings() {
    ZenvoLinPINVOKE.IHermes_setAppUserSettings(swigCPtr);
  }

}

}
