/*
 * Holds an opaque native pointer in a HandleRef so other wrappers can hand it back to native
 * calls; nothing here ever frees it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_Galsarel__Sync__ICanSetQuery {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_Galsarel__Sync__ICanSetQuery(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_Galsarel__Sync__ICanSetQuery() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_Galsarel__Sync__ICanSetQuery obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
