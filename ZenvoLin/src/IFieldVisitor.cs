/*
 * Wraps a native visitor with one visit method for each of eight field kinds. A visit call
 * forwards the field's handle to the native object. When a .NET subclass is built with the public
 * constructor, delegates for the methods it overrides are registered, so native visits call back
 * into those overrides. Each callback wraps the raw pointer in a field wrapper and dispatches
 * virtually. The ownership flag is protected, so derived wrappers clear this same flag during
 * their own disposal.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IFieldVisitor : IDisposable {
  /// <summary>
  /// The HandleRef also keeps this wrapper reachable for the duration of each native call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native object; derived classes read and clear the same
  /// flag.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer without connecting callbacks; derived wrappers pass their upcast
  /// pointer here.
  /// </summary>
  internal IFieldVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so null fields can be passed on without a
  /// NullReferenceException here.
  /// </summary>
  internal static HandleRef getCPtr(IFieldVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path: deletes the native object only if it is still owned and was not already
  /// disposed.
  /// </summary>
  ~IFieldVisitor() {
    Dispose(false);
  }

  /// <summary>
  /// Suppressing finalization after an explicit dispose stops the finalizer from running Dispose a
  /// second time.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps two threads from disposing at once; the flag is cleared before the delete and
  /// the handle zeroed, so later calls skip all of it.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IFieldVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Forwards the field's handle (zero for null), then rethrows in .NET any exception the native
  /// side left pending.
  /// </summary>
  public virtual void visitStringField(IStringField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitStringField(swigCPtr, IStringField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitIntField(IIntField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitIntField(swigCPtr, IIntField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitNumberField(INumberField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitNumberField(swigCPtr, INumberField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitBoolField(IBoolField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitBoolField(swigCPtr, IBoolField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitVersionField(IVersionField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitVersionField(swigCPtr, IVersionField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitDateTimeField(IDateTimeField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitDateTimeField(swigCPtr, IDateTimeField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitMetaLinkField(IMetaLinkField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitMetaLinkField(swigCPtr, IMetaLinkField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitChoiceField(IChoiceField field) {
    ZenvoLinPINVOKE.IFieldVisitor_visitChoiceField(swigCPtr, IChoiceField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Creates an owned native visitor and registers callbacks; wrappers built through the internal
  /// constructor get none.
  /// </summary>
  public IFieldVisitor() : this(ZenvoLinPINVOKE.new_IFieldVisitor(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Creates delegates only for overridden methods and passes all eight to native code in index
  /// order 0 to 7; unset entries stay null. For example, a subclass overriding visitIntField and
  /// visitBoolField sets only swigDelegate1 and swigDelegate3.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("visitStringField", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIFieldVisitor_0(SwigDirectorMethodvisitStringField);
    if (SwigDerivedClassHasMethod("visitIntField", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIFieldVisitor_1(SwigDirectorMethodvisitIntField);
    if (SwigDerivedClassHasMethod("visitNumberField", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIFieldVisitor_2(SwigDirectorMethodvisitNumberField);
    if (SwigDerivedClassHasMethod("visitBoolField", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIFieldVisitor_3(SwigDirectorMethodvisitBoolField);
    if (SwigDerivedClassHasMethod("visitVersionField", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIFieldVisitor_4(SwigDirectorMethodvisitVersionField);
    if (SwigDerivedClassHasMethod("visitDateTimeField", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIFieldVisitor_5(SwigDirectorMethodvisitDateTimeField);
    if (SwigDerivedClassHasMethod("visitMetaLinkField", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateIFieldVisitor_6(SwigDirectorMethodvisitMetaLinkField);
    if (SwigDerivedClassHasMethod("visitChoiceField", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateIFieldVisitor_7(SwigDirectorMethodvisitChoiceField);
    ZenvoLinPINVOKE.IFieldVisitor_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7);
  }

  /// <summary>
  /// Exact-signature lookup on the runtime type; returns true only if the declaring class is a
  /// subclass of IFieldVisitor, so methods this class declares itself give false.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IFieldVisitor));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Native code calls this with a raw pointer; true as the second argument marks it owned in the
  /// wrappers shown, and the call dispatches to the override.
  /// </summary>
  private void SwigDirectorMethodvisitStringField(IntPtr field) {
    visitStringField(new IStringField(field, true));
  }

  private void SwigDirectorMethodvisitIntField(IntPtr field) {
    visitIntField(new IIntField(field, true));
  }

  private void SwigDirectorMethodvisitNumberField(IntPtr field) {
    visitNumberField(new INumberField(field, true));
  }

  private void SwigDirectorMethodvisitBoolField(IntPtr field) {
    visitBoolField(new IBoolField(field, true));
  }

  private void SwigDirectorMethodvisitVersionField(IntPtr field) {
    visitVersionField(new IVersionField(field, true));
  }

  private void SwigDirectorMethodvisitDateTimeField(IntPtr field) {
    visitDateTimeField(new IDateTimeField(field, true));
  }

  private void SwigDirectorMethodvisitMetaLinkField(IntPtr field) {
    visitMetaLinkField(new IMetaLinkField(field, true));
  }

  private void SwigDirectorMethodvisitChoiceField(IntPtr field) {
    visitChoiceField(new IChoiceField(field, true));
  }

  /// <summary>
  /// Runs once; index N must match swigDelegateN and the Nth delegate argument of the connect call.
  /// </summary>
  static IFieldVisitor() {
    swigMethodTypes0 = new Type[] { typeof(IStringField) };
    swigMethodTypes1 = new Type[] { typeof(IIntField) };
    swigMethodTypes2 = new Type[] { typeof(INumberField) };
    swigMethodTypes3 = new Type[] { typeof(IBoolField) };
    swigMethodTypes4 = new Type[] { typeof(IVersionField) };
    swigMethodTypes5 = new Type[] { typeof(IDateTimeField) };
    swigMethodTypes6 = new Type[] { typeof(IMetaLinkField) };
    swigMethodTypes7 = new Type[] { typeof(IChoiceField) };
  }

  /// <summary>
  /// Delegate types that match the native callback shape: a raw field pointer in, nothing returned.
  /// </summary>
  public delegate void SwigDelegateIFieldVisitor_0(IntPtr field);
  public delegate void SwigDelegateIFieldVisitor_1(IntPtr field);
  public delegate void SwigDelegateIFieldVisitor_2(IntPtr field);
  public delegate void SwigDelegateIFieldVisitor_3(IntPtr field);
  public delegate void SwigDelegateIFieldVisitor_4(IntPtr field);
  public delegate void SwigDelegateIFieldVisitor_5(IntPtr field);
  public delegate void SwigDelegateIFieldVisitor_6(IntPtr field);
  public delegate void SwigDelegateIFieldVisitor_7(IntPtr field);
  /// <summary>
  /// Keeps the delegates handed to native code reachable for the wrapper's lifetime; null means the
  /// method was not overridden.
  /// </summary>
  private SwigDelegateIFieldVisitor_0 swigDelegate0;
  private SwigDelegateIFieldVisitor_1 swigDelegate1;
  private SwigDelegateIFieldVisitor_2 swigDelegate2;
  private SwigDelegateIFieldVisitor_3 swigDelegate3;
  private SwigDelegateIFieldVisitor_4 swigDelegate4;
  private SwigDelegateIFieldVisitor_5 swigDelegate5;
  private SwigDelegateIFieldVisitor_6 swigDelegate6;
  private SwigDelegateIFieldVisitor_7 swigDelegate7;

  /// <summary>
  /// Exact parameter lists for GetMethod, so same-named methods with other parameters are ignored.
  /// </summary>
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;
  private static Type[] swigMethodTypes3;
  private static Type[] swigMethodTypes4;
  private static Type[] swigMethodTypes5;
  private static Type[] swigMethodTypes6;
  private static Type[] swigMethodTypes7;
}

}
