/*
 * Wraps a native challenge whose content is a settings object, layered over IChallenge with an
 * upcast pointer passed to the base. getContentType returns an IAppSettings wrapper with ownership
 * set, or null for a zero pointer. Dispose frees this level's pointer before calling the base.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAppSettingsChallenge : IChallenge {
  private HandleRef swigCPtr;
  internal static HandleRef getCPtr(IAppSettingsChallenge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  public virtual IAppSettings getContentType() {
    IntPtr cPtr = ZenvoLinPINVOKE.IAppSettingsChallenge_getContentType(swigCPtr);
    IAppSettings ret = (cPtr == IntPtr.Zero) ? null : new IAppSettings(cPtr, true);
    return ret;
  }

  internal IAppSettingsChallenge(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAppSettingsChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Whether this level deletes depends on the inherited swigCMemOwn flag, which this class's
  /// constructor does not set itself.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAppSettingsChallenge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

}

}
