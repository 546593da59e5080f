namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native display-name challenge for an item stream. The caller can read the proposed name,
/// supply a replacement and reach the stream. It sits on IChallenge, which receives the upcast
/// pointer and the same ownership flag.
/// </summary>
public class IItemStreamDisplayNameChallenge : IChallenge {
  private HandleRef swigCPtr;

  internal IItemStreamDisplayNameChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemStreamDisplayNameChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemStreamDisplayNameChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Clearing the inherited swigCMemOwn before calling base.Dispose stops IChallenge's disposal
  /// from deleting the native challenge again.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamDisplayNameChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Returns a new SyncString per call that owns its native copy. It does not check for a pending
  /// native error.
  /// </summary>
  public virtual SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemStreamDisplayNameChallenge_getDisplayName(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// This is the only member of this class that checks for a pending native error, so a failure
  /// while setting the name is rethrown. A null name reaches the native side as a zero handle.
  /// </summary>
  public virtual void setDisplayName(SyncString name) {
    ZenvoLinPINVOKE.IItemStreamDisplayNameChallenge_setDisplayName(swigCPtr, SyncString.getCPtr(name));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owning IItemStream on every call, or null when the native pointer is zero.
  /// </summary>
  public virtual IItemStream getStream() {
    IntPtr cPtr = ZenvoLinPINVOKE.IItemStreamDisplayNameChallenge_getStream(swigCPtr);
    IItemStream ret = (cPtr == IntPtr.Zero) ? null : new IItemStream(cPtr, true);
    return ret;
  }
}

}
