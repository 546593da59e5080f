/*
 * Static access to a native Hermes factory: set the semaphore prefix and mock mode, get the shared
 * IHermes through instance, and call release through the native side. The wrapper that instance
 * returns does not own its pointer, so disposing it only clears the handle and never deletes the
 * native object.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class HermesFactory : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal HermesFactory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(HermesFactory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~HermesFactory() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_HermesFactory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public static void setSemaphorePrefixName(string semaphorePrefixName) {
    ZenvoLinPINVOKE.HermesFactory_setSemaphorePrefixName(semaphorePrefixName);
    // Only this setter checks for a pending native exception, rethrowing it here after the call
    // returns.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static string getSemaphorePrefixName() {
    string ret = ZenvoLinPINVOKE.HermesFactory_getSemaphorePrefixName();
    return ret;
  }

  public static void useMock(bool mock) {
    ZenvoLinPINVOKE.HermesFactory_useMock(mock);
  }

  public static IHermes instance() {
    IntPtr cPtr = ZenvoLinPINVOKE.HermesFactory_instance();
    // Passing false keeps IHermes.Dispose off its MethodAccessException path when this wrapper is
    // disposed or finalized.
    IHermes ret = (cPtr == IntPtr.Zero) ? null : new IHermes(cPtr, false);
    return ret;
  }

  public static void release() {
    ZenvoLinPINVOKE.HermesFactory_release();
  }

  public HermesFactory() : this(ZenvoLinPINVOKE.new_HermesFactory(), true) {
  }

}

}
