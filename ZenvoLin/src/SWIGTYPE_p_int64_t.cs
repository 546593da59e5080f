/*
 * Wraps a native pointer in a HandleRef for passing to native calls; the wrapper never reads,
 * copies or frees the value behind it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_int64_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_int64_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_int64_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_int64_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
