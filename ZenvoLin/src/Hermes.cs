/*
 * Concrete facade over a native Hermes object that forwards each call to its own native entry
 * point, passing observer handles through getCPtr. The constructor keeps the raw pointer here and
 * hands an upcast pointer to IHermes, so a member not overridden here, getAPIVersion, runs through
 * the base's handle. Getters wrap each returned pointer in a new owning wrapper, or return null
 * for a zero pointer. Disposal deletes the native object here first, then lets IHermes clear its
 * own handle.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class Hermes : IHermes {
  private HandleRef swigCPtr;

  /// <summary>
  /// cMemoryOwn lands in the inherited swigCMemOwn flag, which this class and IHermes both read
  /// during disposal.
  /// </summary>
  internal Hermes(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.Hermes_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal new static HandleRef getCPtr(Hermes obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing swigCMemOwn before base.Dispose matters: IHermes throws MethodAccessException when it
  /// finds the flag still set, so an owned Hermes reaches the base with the flag false and the base
  /// only drops its handle. The base takes the same lock again, which works because Monitor locks
  /// are reentrant.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_Hermes(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// A null observer becomes a zero handle through getCPtr and reaches native code as a null
  /// pointer; the register and unregister pairs below behave the same way.
  /// </summary>
  public override void initialize(IAppObserver observer) {
    ZenvoLinPINVOKE.Hermes_initialize(swigCPtr, IAppObserver.getCPtr(observer));
  }

  public override void shutdown() {
    ZenvoLinPINVOKE.Hermes_shutdown(swigCPtr);
  }

  public override void registerAppObserver(IAppObserver observer) {
    ZenvoLinPINVOKE.Hermes_registerAppObserver(swigCPtr, IAppObserver.getCPtr(observer));
  }

  public override void unregisterAppObserver(IAppObserver observer) {
    ZenvoLinPINVOKE.Hermes_unregisterAppObserver(swigCPtr, IAppObserver.getCPtr(observer));
  }

  public override void registerAccountObserver(IAccountObserver observer) {
    ZenvoLinPINVOKE.Hermes_registerAccountObserver(swigCPtr, IAccountObserver.getCPtr(observer));
  }

  public override void unregisterAccountObserver(IAccountObserver observer) {
    ZenvoLinPINVOKE.Hermes_unregisterAccountObserver(swigCPtr, IAccountObserver.getCPtr(observer));
  }

  public override void registerItemStreamObserver(IItemStreamObserver observer) {
    ZenvoLinPINVOKE.Hermes_registerItemStreamObserver(swigCPtr, IItemStreamObserver.getCPtr(observer));
  }

  public override void unregisterItemStreamObserver(IItemStreamObserver observer) {
    ZenvoLinPINVOKE.Hermes_unregisterItemStreamObserver(swigCPtr, IItemStreamObserver.getCPtr(observer));
  }

  public override void registerItemObserver(IItemObserver observer) {
    ZenvoLinPINVOKE.Hermes_registerItemObserver(swigCPtr, IItemObserver.getCPtr(observer));
  }

  public override void unregisterItemObserver(IItemObserver observer) {
    ZenvoLinPINVOKE.Hermes_unregisterItemObserver(swigCPtr, IItemObserver.getCPtr(observer));
  }

  public override void registerSyncObserver(ISyncObserver observer) {
    ZenvoLinPINVOKE.Hermes_registerSyncObserver(swigCPtr, ISyncObserver.getCPtr(observer));
  }

  public override void unregisterSyncObserver(ISyncObserver observer) {
    ZenvoLinPINVOKE.Hermes_unregisterSyncObserver(swigCPtr, ISyncObserver.getCPtr(observer));
  }

  public override void registerHermesConfigObserver(IHermesConfigObserver observer) {
    ZenvoLinPINVOKE.Hermes_registerHermesConfigObserver(swigCPtr, IHermesConfigObserver.getCPtr(observer));
  }

  public override void unregisterHermesConfigObserver(IHermesConfigObserver observer) {
    ZenvoLinPINVOKE.Hermes_unregisterHermesConfigObserver(swigCPtr, IHermesConfigObserver.getCPtr(observer));
  }

  /// <summary>
  /// No zero check here: the list wrapper is always created and marked as owner of the returned
  /// native list.
  /// </summary>
  public override IProvider_List getServiceProviders() {
    IProvider_List ret = new IProvider_List(ZenvoLinPINVOKE.Hermes_getServiceProviders(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Each call builds a new wrapper marked as owner of the returned pointer, and a zero pointer
  /// yields null; the other manager getters below follow this pattern.
  /// </summary>
  public override IAccountManager getAccountManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getAccountManager(swigCPtr);
    IAccountManager ret = (cPtr == IntPtr.Zero) ? null : new IAccountManager(cPtr, true);
    return ret;
  }

  public override IStreamManager getStreamManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getStreamManager(swigCPtr);
    IStreamManager ret = (cPtr == IntPtr.Zero) ? null : new IStreamManager(cPtr, true);
    return ret;
  }

  /// <summary>
  /// startSync and stopSync forward with no arguments, no result and no pending-exception check.
  /// </summary>
  public override void startSync() {
    ZenvoLinPINVOKE.Hermes_startSync(swigCPtr);
  }

  public override void stopSync() {
    ZenvoLinPINVOKE.Hermes_stopSync(swigCPtr);
  }

  public override ISyncManager getSyncManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getSyncManager(swigCPtr);
    ISyncManager ret = (cPtr == IntPtr.Zero) ? null : new ISyncManager(cPtr, true);
    return ret;
  }

  public override ISyncConflictManager getSyncConflictManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getSyncConflictManager(swigCPtr);
    ISyncConflictManager ret = (cPtr == IntPtr.Zero) ? null : new ISyncConflictManager(cPtr, true);
    return ret;
  }

  public override IBehaviorConsultant getBehaviorConsultant() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getBehaviorConsultant(swigCPtr);
    IBehaviorConsultant ret = (cPtr == IntPtr.Zero) ? null : new IBehaviorConsultant(cPtr, true);
    return ret;
  }

  public override IQueryManager getQueryManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getQueryManager(swigCPtr);
    IQueryManager ret = (cPtr == IntPtr.Zero) ? null : new IQueryManager(cPtr, true);
    return ret;
  }

  public override IViewManager getViewManager() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getViewManager(swigCPtr);
    IViewManager ret = (cPtr == IntPtr.Zero) ? null : new IViewManager(cPtr, true);
    return ret;
  }

  public override IItemFactory getItemFactory() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getItemFactory(swigCPtr);
    IItemFactory ret = (cPtr == IntPtr.Zero) ? null : new IItemFactory(cPtr, true);
    return ret;
  }

  public override ILogger getLogger() {
    IntPtr cPtr = ZenvoLinPINVOKE.Hermes_getLogger(swigCPtr);
    ILogger ret = (cPtr == IntPtr.Zero) ? null : new ILogger(cPtr, true);
    return ret;
  }

  public override void setAppUserSettings() {
    ZenvoLinPINVOKE.Hermes_setAppUserSettings(swigCPtr);
  }

  /// <summary>
  /// Public construction creates the native object and marks this wrapper, and through the base
  /// constructor the IHermes part, as its owner.
  /// </summary>
  public Hermes() : this(ZenvoLinPINVOKE.new_Hermes(), true) {
  }

}

}
