/*
 * Wraps a native visitor that adds web view and web field visits to the field visitor, and lets a
 * .NET subclass receive calls made from native code. Calls from .NET go through the visit methods
 * to the native object. Calls from native code come back through delegates, which the public
 * constructor registers only for the visit methods a subclass overrides. Each delegate wraps the
 * raw pointer in a field wrapper and then calls the virtual method. This class keeps the original
 * handle, the base keeps the upcast handle, and both share the inherited ownership flag.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAuthFieldVisitor : IFieldVisitor {
  /// <summary>
  /// Handle to the native object as this type; the base class holds its own upcast pointer to the
  /// same object.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer, while this class keeps the original pointer for its own
  /// native calls; ownership is recorded once, in the inherited flag.
  /// </summary>
  internal IAuthFieldVisitor(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IAuthFieldVisitor_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns the handle for native calls; a null wrapper maps to a zero handle instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(IAuthFieldVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The inherited flag is cleared before the native delete, so base.Dispose, which runs next,
  /// finds it already false and does not delete again. The zeroed handle makes any repeat call go
  /// straight to the base.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAuthFieldVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Forwards the field's handle (zero for null) to the native visitor, then rethrows in .NET any
  /// exception the native side left pending during the call.
  /// </summary>
  public virtual void visitWebViewField(IWebViewField field) {
    ZenvoLinPINVOKE.IAuthFieldVisitor_visitWebViewField(swigCPtr, IWebViewField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitWebField(IWebField field) {
    ZenvoLinPINVOKE.IAuthFieldVisitor_visitWebField(swigCPtr, IWebField.getCPtr(field));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Creates and owns a new native visitor, then wires up callbacks; wrappers built through the
  /// internal constructor around existing pointers get no callbacks.
  /// </summary>
  public IAuthFieldVisitor() : this(ZenvoLinPINVOKE.new_IAuthFieldVisitor(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Builds a delegate only for each method the runtime type overrides, then passes all ten to
  /// native code in index order 0 to 9; the rest stay null. For example, a subclass that overrides
  /// only visitWebField sets just swigDelegate9. IFieldVisitor's own connect step does not run for
  /// this type, so its delegate fields stay null.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("visitStringField", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIAuthFieldVisitor_0(SwigDirectorMethodvisitStringField);
    if (SwigDerivedClassHasMethod("visitIntField", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIAuthFieldVisitor_1(SwigDirectorMethodvisitIntField);
    if (SwigDerivedClassHasMethod("visitNumberField", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIAuthFieldVisitor_2(SwigDirectorMethodvisitNumberField);
    if (SwigDerivedClassHasMethod("visitBoolField", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIAuthFieldVisitor_3(SwigDirectorMethodvisitBoolField);
    if (SwigDerivedClassHasMethod("visitVersionField", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIAuthFieldVisitor_4(SwigDirectorMethodvisitVersionField);
    if (SwigDerivedClassHasMethod("visitDateTimeField", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIAuthFieldVisitor_5(SwigDirectorMethodvisitDateTimeField);
    if (SwigDerivedClassHasMethod("visitMetaLinkField", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateIAuthFieldVisitor_6(SwigDirectorMethodvisitMetaLinkField);
    if (SwigDerivedClassHasMethod("visitChoiceField", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateIAuthFieldVisitor_7(SwigDirectorMethodvisitChoiceField);
    if (SwigDerivedClassHasMethod("visitWebViewField", swigMethodTypes8))
      swigDelegate8 = new SwigDelegateIAuthFieldVisitor_8(SwigDirectorMethodvisitWebViewField);
    if (SwigDerivedClassHasMethod("visitWebField", swigMethodTypes9))
      swigDelegate9 = new SwigDelegateIAuthFieldVisitor_9(SwigDirectorMethodvisitWebField);
    ZenvoLinPINVOKE.IAuthFieldVisitor_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9);
  }

  /// <summary>
  /// Looks the method up on the runtime type by exact parameter types, public or not, and returns
  /// true only when it is declared below IAuthFieldVisitor. For visitStringField on a subclass that
  /// does not override it, the declaring type is IFieldVisitor, which is not a subclass, so the
  /// result is false.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IAuthFieldVisitor));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Native code calls this with a raw pointer. Passing true as the second argument marks the
  /// object as owned in the wrappers shown here; virtual dispatch then reaches the override.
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
  /// Same pattern for web view fields; registered only when visitWebViewField is overridden.
  /// </summary>
  private void SwigDirectorMethodvisitWebViewField(IntPtr field) {
    visitWebViewField(new IWebViewField(field, true));
  }

  private void SwigDirectorMethodvisitWebField(IntPtr field) {
    visitWebField(new IWebField(field, true));
  }

  /// <summary>
  /// Runs once per type; index N must match swigDelegateN, the name checked in SwigDirectorConnect
  /// and the Nth delegate argument of the connect call.
  /// </summary>
  static IAuthFieldVisitor() {
    swigMethodTypes0 = new Type[] { typeof(IStringField) };
    swigMethodTypes1 = new Type[] { typeof(IIntField) };
    swigMethodTypes2 = new Type[] { typeof(INumberField) };
    swigMethodTypes3 = new Type[] { typeof(IBoolField) };
    swigMethodTypes4 = new Type[] { typeof(IVersionField) };
    swigMethodTypes5 = new Type[] { typeof(IDateTimeField) };
    swigMethodTypes6 = new Type[] { typeof(IMetaLinkField) };
    swigMethodTypes7 = new Type[] { typeof(IChoiceField) };
    swigMethodTypes8 = new Type[] { typeof(IWebViewField) };
    swigMethodTypes9 = new Type[] { typeof(IWebField) };
  }

  /// <summary>
  /// One delegate type per visit method, each taking the raw native field pointer and returning
  /// nothing.
  /// </summary>
  public delegate void SwigDelegateIAuthFieldVisitor_0(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_1(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_2(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_3(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_4(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_5(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_6(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_7(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_8(IntPtr field);
  public delegate void SwigDelegateIAuthFieldVisitor_9(IntPtr field);
  /// <summary>
  /// Held in fields so the delegates given to native code stay reachable as long as this wrapper
  /// does; a null entry means the method was not overridden.
  /// </summary>
  private SwigDelegateIAuthFieldVisitor_0 swigDelegate0;
  private SwigDelegateIAuthFieldVisitor_1 swigDelegate1;
  private SwigDelegateIAuthFieldVisitor_2 swigDelegate2;
  private SwigDelegateIAuthFieldVisitor_3 swigDelegate3;
  private SwigDelegateIAuthFieldVisitor_4 swigDelegate4;
  private SwigDelegateIAuthFieldVisitor_5 swigDelegate5;
  private SwigDelegateIAuthFieldVisitor_6 swigDelegate6;
  private SwigDelegateIAuthFieldVisitor_7 swigDelegate7;
  private SwigDelegateIAuthFieldVisitor_8 swigDelegate8;
  private SwigDelegateIAuthFieldVisitor_9 swigDelegate9;

  /// <summary>
  /// Exact parameter lists for GetMethod, so a same-named method with other parameters is not taken
  /// for an override.
  /// </summary>
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;
  private static Type[] swigMethodTypes3;
  private static Type[] swigMethodTypes4;
  private static Type[] swigMethodTypes5;
  private static Type[] swigMethodTypes6;
  private static Type[] swigMethodTypes7;
  private static Type[] swigMethodTypes8;
  private static Type[] swigMethodTypes9;
}

}
