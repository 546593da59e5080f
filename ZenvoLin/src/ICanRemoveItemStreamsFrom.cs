/*
 * Wraps a native object that is also an ICanRemoveFrom_IItemStream. The base is handed an upcast
 * pointer that it always owns, while this class keeps the original pointer and its own ownership
 * flag. Dispose frees the derived pointer, then calls base.Dispose under the same lock to free the
 * upcast one.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ICanRemoveItemStreamsFrom : ICanRemoveFrom_IItemStream {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  internal ICanRemoveItemStreamsFrom(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.ICanRemoveItemStreamsFrom_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ICanRemoveItemStreamsFrom obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ICanRemoveItemStreamsFrom() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_ICanRemoveItemStreamsFrom(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

}

}
