/*
 * Stores a native pointer as a HandleRef so it can be passed back to native functions unchanged;
 * there is no Dispose or finalizer, so the pointer is never freed from here.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// Null input gives a zero handle, which native code sees as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
