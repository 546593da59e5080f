/*
 * Adds attachment sharing on top of ICanBeShared and keeps two handles to the native object: its
 * own, and an upcast one held by the base. getCurrentShareableAttachment returns a new owning
 * IItem, or null for a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

using System;

public class ICanBeSharedAsAttachment : ICanBeShared {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base is always given ownership of the upcast handle, whatever cMemoryOwn says. Only this
  /// class's handle follows the caller's flag.
  /// </summary>
  internal ICanBeSharedAsAttachment(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanBeSharedAsAttachment_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanBeSharedAsAttachment obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanBeSharedAsAttachment() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanBeSharedAsAttachment(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Runs after this class's handle is released, so the base then deletes or drops its upcast
      // handle.
      base.Dispose();
    }
  }

  public virtual IItem getCurrentShareableAttachment() {
    IntPtr cPtr = ZenvoLinPINVOKE.ICanBeSharedAsAttachment_getCurrentShareableAttachment(swigCPtr);
    IItem ret = (cPtr == IntPtr.Zero) ? null : new IItem(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
