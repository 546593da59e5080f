/*
 * Base wrapper for native field objects, giving read access to a field's display name, display
 * value, validator and its changed and null state; the boolean field wrapper builds on it.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IField : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// Derived wrappers pass an upcast pointer here with ownership set, so this layer deletes its own
  /// pointer when disposed.
  /// </summary>
  internal IField(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IField obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IField() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IField(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The returned string wrapper is always created, with no zero check, and owns its pointer.
  /// </summary>
  public virtual SyncString getDisplayName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IField_getDisplayName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getDisplayValue() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IField_getDisplayValue(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the string getters this one checks for a zero pointer, so a field without a validator
  /// gives null.
  /// </summary>
  public virtual IFieldValidator getValidator() {
    IntPtr cPtr = ZenvoLinPINVOKE.IField_getValidator(swigCPtr);
    IFieldValidator ret = (cPtr == IntPtr.Zero) ? null : new IFieldValidator(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each query is a fresh native call, so results reflect the native state at the time of the
  /// call, not a cached value.
  /// </summary>
  public virtual bool isChanged() {
    bool ret = ZenvoLinPINVOKE.IField_isChanged(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool isValueNull() {
    bool ret = ZenvoLinPINVOKE.IField_isValueNull(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
