namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IChallenge : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// The flag is protected so derived wrappers can clear it and stop this class from deleting a
  /// second time.
  /// </summary>
  protected bool swigCMemOwn;

  internal IChallenge(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IChallenge() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void resolve() {
    // Neither resolve nor cancel checks for a pending native exception afterwards.
    ZenvoLinPINVOKE.IChallenge_resolve(swigCPtr);
  }

  public virtual void cancel() {
    ZenvoLinPINVOKE.IChallenge_cancel(swigCPtr);
  }

}

}
