/*
 * Holds a raw native pointer as a HandleRef for platform invoke calls. It is built either from an
 * existing pointer or as an empty zero handle, and getCPtr turns a null wrapper into a zero
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IMetaLink_t_t_const_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IMetaLink_t_t_const_t(IntPtr cPtr, bool futureUse) {
    // Pairing the pointer with this wrapper keeps the wrapper from being collected while a native
    // call uses the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IMetaLink_t_t_const_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IMetaLink_t_t_const_t obj) {
    // A null wrapper yields a zero handle, so native code receives a null pointer instead of a
    // NullReferenceException being thrown.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
