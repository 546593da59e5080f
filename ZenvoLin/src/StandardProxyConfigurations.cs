/*
 * Provides static factories for native proxy settings. DirectProxy wraps a native Proxy, and the
 * Create methods wrap native configuration objects. Each member returns a new wrapper that owns
 * its native object, or null when the native call returns a zero pointer.
 * CreateCachedConfiguration and CreateHostCachedConfiguration take an existing configuration's
 * handle and wrap what the native side builds from it. An instance carries only its own handle and
 * ownership flag, released through Dispose.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class StandardProxyConfigurations : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal StandardProxyConfigurations(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StandardProxyConfigurations obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StandardProxyConfigurations() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Locked and guarded by the handle so that repeated or concurrent disposal deletes the native
  /// object at most once.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_StandardProxyConfigurations(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Each read makes a new owned Proxy wrapper. No pending-exception check follows this call.
  /// </summary>
  public static Proxy DirectProxy {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.StandardProxyConfigurations_DirectProxy_get();
      Proxy ret = (cPtr == IntPtr.Zero) ? null : new Proxy(cPtr, true);
      return ret;
    } 
  }

  /// <summary>
  /// proxyUrl goes to the native side as given. A native error is rethrown after the call returns.
  /// </summary>
  public static IProxyConfiguration CreateWithStaticProxy(string proxyUrl) {
    IntPtr cPtr = ZenvoLinPINVOKE.StandardProxyConfigurations_CreateWithStaticProxy(proxyUrl);
    IProxyConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IProxyConfiguration(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A null argument becomes a zero handle. The result is a separate owned wrapper.
  /// </summary>
  public static IProxyConfiguration CreateCachedConfiguration(IProxyConfiguration internalProxyConfiguration) {
    IntPtr cPtr = ZenvoLinPINVOKE.StandardProxyConfigurations_CreateCachedConfiguration(IProxyConfiguration.getCPtr(internalProxyConfiguration));
    IProxyConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IProxyConfiguration(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same pattern as CreateCachedConfiguration, using the host-cached native entry point.
  /// </summary>
  public static IProxyConfiguration CreateHostCachedConfiguration(IProxyConfiguration internalProxyConfiguration) {
    IntPtr cPtr = ZenvoLinPINVOKE.StandardProxyConfigurations_CreateHostCachedConfiguration(IProxyConfiguration.getCPtr(internalProxyConfiguration));
    IProxyConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IProxyConfiguration(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public StandardProxyConfigurations() : this(ZenvoLinPINVOKE.new_StandardProxyConfigurations(), true) {
  }

}

}
