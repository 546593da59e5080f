/*
 * Wraps a native settings object that holds operating system, machine, application, product, path,
 * proxy, NTLM and key values, mostly as getter and setter pairs that forward to native functions.
 * After every native call, a pending exception, if one was recorded, is retrieved and thrown
 * before anything is returned. The object is layered over IContentType and IContentTypeBase: the
 * constructor upcasts the pointer for the base. Dispose releases this level's pointer and then
 * calls the base Dispose, so one call frees every level.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAppSettings : IContentType {
  /// <summary>
  /// Pointer for this level only; the base levels hold their own upcast pointers.
  /// </summary>
  private HandleRef swigCPtr;
  internal static HandleRef getCPtr(IAppSettings obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  /// <summary>
  /// The pending check after the call turns an error recorded on the native side into a managed
  /// exception thrown here. Every method below follows the same pattern.
  /// </summary>
  public virtual void setOperatingSystemName(SyncString os) {
    ZenvoLinPINVOKE.IAppSettings_setOperatingSystemName(swigCPtr, SyncString.getCPtr(os));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned SyncString is built with ownership and without a zero check. The IVersion, proxy
  /// and user-settings getters differ: they return null for a zero pointer.
  /// </summary>
  public virtual SyncString getOperatingSystemName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getOperatingSystemName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Two overloads share this name: the string form goes to the _SWIG_0 entry and the IVersion form
  /// to _SWIG_1. C# picks the overload by argument type, so a bare null argument is ambiguous and
  /// needs a cast.
  /// </summary>
  public virtual void setOperatingSystemVersion(SyncString appVersion) {
    ZenvoLinPINVOKE.IAppSettings_setOperatingSystemVersion__SWIG_0(swigCPtr, SyncString.getCPtr(appVersion));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setOperatingSystemVersion(IVersion appVersion) {
    ZenvoLinPINVOKE.IAppSettings_setOperatingSystemVersion__SWIG_1(swigCPtr, IVersion.getCPtr(appVersion));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer from native code becomes null; otherwise the IVersion wrapper is created with
  /// ownership set.
  /// </summary>
  public virtual IVersion getOperatingSystemVersion() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAppSettings_getOperatingSystemVersion(swigCPtr);
    IVersion ret = (cPtr == IntPtr.Zero) ? null : new IVersion(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setMachineName(SyncString machineName) {
    ZenvoLinPINVOKE.IAppSettings_setMachineName(swigCPtr, SyncString.getCPtr(machineName));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual SyncString getMachineName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getMachineName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setMachineId(SyncString machineId) {
    ZenvoLinPINVOKE.IAppSettings_setMachineId(swigCPtr, SyncString.getCPtr(machineId));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual SyncString getMachineId() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getMachineId(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The enum travels as its int value; for example, kARM is passed as 3.
  /// </summary>
  public virtual void setMachineArchitecture(IAppSettings.eOSBitness bitness) {
    ZenvoLinPINVOKE.IAppSettings_setMachineArchitecture(swigCPtr, (int)bitness);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The int from native code is cast back without a range check, so a value outside 0 to 4 yields
  /// an unnamed eOSBitness rather than an error.
  /// </summary>
  public virtual IAppSettings.eOSBitness getMachineArchitecture() {
    IAppSettings.eOSBitness ret = (IAppSettings.eOSBitness)ZenvoLinPINVOKE.IAppSettings_getMachineArchitecture(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setAppName(SyncString appName) {
    ZenvoLinPINVOKE.IAppSettings_setAppName(swigCPtr, SyncString.getCPtr(appName));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual SyncString getAppName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getAppName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setAppVersion(SyncString appVersion) {
    ZenvoLinPINVOKE.IAppSettings_setAppVersion__SWIG_0(swigCPtr, SyncString.getCPtr(appVersion));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setAppVersion(IVersion appVersion) {
    ZenvoLinPINVOKE.IAppSettings_setAppVersion__SWIG_1(swigCPtr, IVersion.getCPtr(appVersion));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IVersion getAppVersion() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAppSettings_getAppVersion(swigCPtr);
    IVersion ret = (cPtr == IntPtr.Zero) ? null : new IVersion(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setProductName(SyncString productName) {
    ZenvoLinPINVOKE.IAppSettings_setProductName(swigCPtr, SyncString.getCPtr(productName));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual SyncString getProductName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getProductName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setProductVersion(SyncString appVersion) {
    ZenvoLinPINVOKE.IAppSettings_setProductVersion__SWIG_0(swigCPtr, SyncString.getCPtr(appVersion));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void setProductVersion(IVersion productVersion) {
    ZenvoLinPINVOKE.IAppSettings_setProductVersion__SWIG_1(swigCPtr, IVersion.getCPtr(productVersion));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IVersion getProductVersion() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAppSettings_getProductVersion(swigCPtr);
    IVersion ret = (cPtr == IntPtr.Zero) ? null : new IVersion(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setDocPath(SyncString docPath) {
    ZenvoLinPINVOKE.IAppSettings_setDocPath(swigCPtr, SyncString.getCPtr(docPath));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual SyncString getDocPath() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getDocPath(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setResPath(SyncString resPath) {
    ZenvoLinPINVOKE.IAppSettings_setResPath(swigCPtr, SyncString.getCPtr(resPath));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual SyncString getResPath() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getResPath(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setWebProxyConfiguration(IProxyConfiguration proxyConfiguration) {
    ZenvoLinPINVOKE.IAppSettings_setWebProxyConfiguration(swigCPtr, IProxyConfiguration.getCPtr(proxyConfiguration));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Follows the same null-for-zero rule as the version getters.
  /// </summary>
  public virtual IProxyConfiguration getWebProxyConfiguration() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAppSettings_getWebProxyConfiguration(swigCPtr);
    IProxyConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IProxyConfiguration(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No matching getter is offered for the URL.
  /// </summary>
  public virtual void setWebProxyUrl(SyncString proxyUrl) {
    ZenvoLinPINVOKE.IAppSettings_setWebProxyUrl(swigCPtr, SyncString.getCPtr(proxyUrl));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool isAutoNtlmLoginEnabled() {
    bool ret = ZenvoLinPINVOKE.IAppSettings_isAutoNtlmLoginEnabled(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void setIsAutoNtlmLoginEnabled(bool enable) {
    ZenvoLinPINVOKE.IAppSettings_setIsAutoNtlmLoginEnabled(swigCPtr, enable);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Unlike the other setters, this one returns the native call's bool result unchanged.
  /// </summary>
  public virtual bool setKeyBase64(SyncString key) {
    bool ret = ZenvoLinPINVOKE.IAppSettings_setKeyBase64(swigCPtr, SyncString.getCPtr(key));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getKeyBase64() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IAppSettings_getKeyBase64(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an IAppUserSettings wrapper with ownership set, or null for a zero pointer.
  /// </summary>
  public virtual IAppUserSettings getAppUserSettings() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAppSettings_getAppUserSettings(swigCPtr);
    IAppUserSettings ret = (cPtr == IntPtr.Zero) ? null : new IAppUserSettings(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }


  /// <summary>
  /// Covers ownership of this level's pointer only. The base is always constructed owning its
  /// upcast pointer, whatever this flag holds.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// IAppSettings_SWIGSmartPtrUpcast converts the pointer for the IContentType level. True is
  /// passed regardless of cMemoryOwn, so the base levels release their pointers on Dispose even
  /// when this wrapper was made without ownership.
  /// </summary>
  internal IAppSettings(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAppSettings_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The finalizer goes through the virtual Dispose, so an object that was never disposed still
  /// releases every level.
  /// </summary>
  ~IAppSettings() {
    Dispose();
  }

  /// <summary>
  /// This level deletes and zeroes its pointer first, then base.Dispose frees the IContentType and
  /// IContentTypeBase levels. Zeroed handles make repeat calls, including those from each class's
  /// finalizer, no-ops. The nested locks on the same object are re-entrant, so calling base.Dispose
  /// inside the lock does not block.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IAppSettings(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The values run kNotSpecified 0, kX86 1, kX64 2, kARM 3 and kARM64 4. kLastBitness and the eOS
  /// names are aliases, so eOSTarget64Bit equals kX64 and eOSUnknown equals kNotSpecified.
  /// </summary>
  public enum eOSBitness {
    kNotSpecified = 0,
    kX86,
    kX64,
    kARM,
    kARM64,
    kLastBitness = kARM64,
    eOSUnknown = kNotSpecified,
    eOSTarget32Bit = kX86,
    eOSTarget64Bit = kX64
  }

}

}
