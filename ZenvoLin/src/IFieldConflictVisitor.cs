/*
 * Holds a native visitor object behind a managed handle so that field conflicts of eight kinds
 * (string, int, number, bool, version, date-time, meta-link and choice) can be passed to native
 * code. Each visit method turns the conflict wrapper into its raw handle and calls the matching
 * native entry point together with this object's handle. It then rethrows any exception the native
 * side queued during the call. Disposal, whether explicit or through the finalizer, frees the
 * native object only when this wrapper owns it, and always leaves a zero handle behind.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IFieldConflictVisitor : IDisposable {
  /// <summary>
  /// Pairing the native pointer with this wrapper keeps the wrapper alive for the length of any
  /// native call that receives it; a zero handle marks a disposed or empty wrapper.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; it is cleared before the delete so a
  /// second disposal, from either path, cannot free the object twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal IFieldConflictVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native code receives a null pointer instead of a
  /// managed NullReferenceException being raised here.
  /// </summary>
  internal static HandleRef getCPtr(IFieldConflictVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because the public Dispose suppresses finalization.
  /// </summary>
  ~IFieldConflictVisitor() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serialises disposal so concurrent calls see one consistent state; the handle is
  /// zeroed even when the object is not owned, so later visit calls pass a null pointer to native
  /// code.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IFieldConflictVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Native failures are not thrown across the boundary; the native side records them, and the
  /// Pending check right after the call turns them into a managed exception. Every visit method
  /// below follows the same pattern.
  /// </summary>
  public virtual void visitStringFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IStringField_Galsarel__Sync__IStringRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitStringFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IStringField_Galsarel__Sync__IStringRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitIntFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IIntField_Galsarel__Sync__IIntRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitIntFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IIntField_Galsarel__Sync__IIntRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitNumberFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__INumberField_Galsarel__Sync__INumberRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitNumberFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__INumberField_Galsarel__Sync__INumberRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitBoolFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IBoolField_Galsarel__Sync__IBoolRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitBoolFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IBoolField_Galsarel__Sync__IBoolRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitVersionFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IVersionField_Galsarel__Sync__IVersionRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitVersionFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IVersionField_Galsarel__Sync__IVersionRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitDateTimeFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IDateTimeField_Galsarel__Sync__IDateTimeRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitDateTimeFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IDateTimeField_Galsarel__Sync__IDateTimeRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitMetaLinkFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IMetaLinkField_Galsarel__Sync__IMetaLinkRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitMetaLinkFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IMetaLinkField_Galsarel__Sync__IMetaLinkRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitChoiceFieldConflict(SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IChoiceField_Galsarel__Sync__IChoiceRWField_t conflict) {
    ZenvoLinPINVOKE.IFieldConflictVisitor_visitChoiceFieldConflict(swigCPtr, SWIGTYPE_p_Galsarel__Sync__FieldConflictT_Galsarel__Sync__IChoiceField_Galsarel__Sync__IChoiceRWField_t.getCPtr(conflict));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
