/*
 * Holds a handle to a native StringFilterCondition and deletes it when disposed, if owned.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class StringFilterCondition : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal StringFilterCondition(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StringFilterCondition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringFilterCondition() {
    Dispose();
  }

  /// <summary>
  /// The finalizer and callers share this single virtual method, so subclasses override Dispose
  /// itself. The lock and handle check make a second call do nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_StringFilterCondition(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public StringFilterCondition() : this(ZenvoLinPINVOKE.new_StringFilterCondition(), true) {
  }

}

}
