/*
 * Carries a raw native pointer as a HandleRef for use in native calls; the class has no Dispose or
 * finalizer, so it never releases what it points to.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_Galsarel__Sync__is_utf8_tag {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_Galsarel__Sync__is_utf8_tag(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_Galsarel__Sync__is_utf8_tag() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_Galsarel__Sync__is_utf8_tag obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
