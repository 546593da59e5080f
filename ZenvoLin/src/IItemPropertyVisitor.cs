/*
 * Wraps a native property visitor and lets a .NET subclass take its visits. Each visit method
 * sends the property's native pointer to the matching native visit through ZenvoLinPINVOKE. The
 * public constructor creates an owned native visitor and registers a delegate for each visit the
 * subclass overrides. When native code visits a property, that delegate wraps the raw pointer in
 * the matching property class and calls the override. Wrappers made from an existing pointer never
 * register delegates.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Visits an item property by its type. A .NET subclass overrides the visits, and the native side then calls them.
/// </summary>
public class IItemPropertyVisitor : IDisposable {
  /// <summary>
  /// Native pointer of the visitor; it is zeroed on dispose, and calls after that pass a zero
  /// pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Whether this wrapper deletes the native visitor; the public constructor sets it to true.
  /// </summary>
  protected bool swigCMemOwn;

  internal IItemPropertyVisitor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null visitor yields a zero pointer rather than an exception.
  /// </summary>
  internal static HandleRef getCPtr(IItemPropertyVisitor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalization releases an owned native visitor that was never disposed.
  /// </summary>
  ~IItemPropertyVisitor() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // The lock and the cleared ownership flag make a repeated Dispose, or a finalizer run after
    // one, a no-op.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemPropertyVisitor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void visitBoolProperty(IItemBooleanProperty property) {
    // A null property is sent as a zero pointer through the property class's getCPtr. An exception
    // recorded during the native call is rethrown after the call returns.
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitBoolProperty(swigCPtr, IItemBooleanProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitDateTimeProperty(IItemDateTimeProperty property) {
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitDateTimeProperty(swigCPtr, IItemDateTimeProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitIntegerProperty(IItemIntegerProperty property) {
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitIntegerProperty(swigCPtr, IItemIntegerProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitMetaLinkProperty(IItemMetaLinkProperty property) {
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitMetaLinkProperty(swigCPtr, IItemMetaLinkProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitNumberProperty(IItemNumberProperty property) {
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitNumberProperty(swigCPtr, IItemNumberProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each visit differs only in the property class whose pointer it sends and the native entry it
  /// calls.
  /// </summary>
  public virtual void visitStringProperty(IItemStringProperty property) {
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitStringProperty(swigCPtr, IItemStringProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitUserProperty(IItemUserProperty property) {
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitUserProperty(swigCPtr, IItemUserProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void visitVersionProperty(IItemVersionProperty property) {
    ZenvoLinPINVOKE.IItemPropertyVisitor_visitVersionProperty(swigCPtr, IItemVersionProperty.getCPtr(property));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only this constructor connects the overrides, after the native object exists.
  /// </summary>
  public IItemPropertyVisitor() : this(ZenvoLinPINVOKE.new_IItemPropertyVisitor__SWIG_0(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Index N matches swigMethodTypesN and the Nth delegate argument of director_connect.
  /// </summary>
  public delegate void SwigDelegateIItemPropertyVisitor_0(IntPtr property);
  public delegate void SwigDelegateIItemPropertyVisitor_1(IntPtr property);
  public delegate void SwigDelegateIItemPropertyVisitor_2(IntPtr property);
  public delegate void SwigDelegateIItemPropertyVisitor_3(IntPtr property);
  public delegate void SwigDelegateIItemPropertyVisitor_4(IntPtr property);
  public delegate void SwigDelegateIItemPropertyVisitor_5(IntPtr property);
  public delegate void SwigDelegateIItemPropertyVisitor_6(IntPtr property);
  public delegate void SwigDelegateIItemPropertyVisitor_7(IntPtr property);

  /// <summary>
  /// These fields keep each registered delegate reachable while this visitor lives, since native
  /// code holds only a function pointer. A visit the subclass does not override leaves its field
  /// null.
  /// </summary>
  private SwigDelegateIItemPropertyVisitor_0 swigDelegate0;
  private SwigDelegateIItemPropertyVisitor_1 swigDelegate1;
  private SwigDelegateIItemPropertyVisitor_2 swigDelegate2;
  private SwigDelegateIItemPropertyVisitor_3 swigDelegate3;
  private SwigDelegateIItemPropertyVisitor_4 swigDelegate4;
  private SwigDelegateIItemPropertyVisitor_5 swigDelegate5;
  private SwigDelegateIItemPropertyVisitor_6 swigDelegate6;
  private SwigDelegateIItemPropertyVisitor_7 swigDelegate7;

  private void SwigDirectorConnect() {
    // For a class MyVisitor overriding only visitStringProperty, only swigDelegate5 is set and the
    // other seven stay null.
    if (SwigDerivedClassHasMethod("visitBoolProperty", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIItemPropertyVisitor_0(SwigDirectorMethodvisitBoolProperty);
    if (SwigDerivedClassHasMethod("visitDateTimeProperty", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIItemPropertyVisitor_1(SwigDirectorMethodvisitDateTimeProperty);
    if (SwigDerivedClassHasMethod("visitIntegerProperty", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIItemPropertyVisitor_2(SwigDirectorMethodvisitIntegerProperty);
    if (SwigDerivedClassHasMethod("visitMetaLinkProperty", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIItemPropertyVisitor_3(SwigDirectorMethodvisitMetaLinkProperty);
    if (SwigDerivedClassHasMethod("visitNumberProperty", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIItemPropertyVisitor_4(SwigDirectorMethodvisitNumberProperty);
    if (SwigDerivedClassHasMethod("visitStringProperty", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIItemPropertyVisitor_5(SwigDirectorMethodvisitStringProperty);
    if (SwigDerivedClassHasMethod("visitUserProperty", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateIItemPropertyVisitor_6(SwigDirectorMethodvisitUserProperty);
    if (SwigDerivedClassHasMethod("visitVersionProperty", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateIItemPropertyVisitor_7(SwigDirectorMethodvisitVersionProperty);
    // All eight delegates are passed, including the null ones.
    ZenvoLinPINVOKE.IItemPropertyVisitor_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // GetMethod is given the exact parameter type, so an overload taking another type does not
    // match. DeclaringType is the subclass only when the runtime type overrides the visit, since
    // IItemPropertyVisitor is not a subclass of itself.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IItemPropertyVisitor));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodvisitBoolProperty(IntPtr property) {
    // The incoming pointer is wrapped without ownership, so disposing or finalizing this wrapper
    // never deletes the native property. A zero pointer becomes null. Each call makes a fresh
    // wrapper, so one property does not map to the same .NET object twice.
    visitBoolProperty((property == IntPtr.Zero) ? null : new IItemBooleanProperty(property, false));
  }

  private void SwigDirectorMethodvisitDateTimeProperty(IntPtr property) {
    visitDateTimeProperty((property == IntPtr.Zero) ? null : new IItemDateTimeProperty(property, false));
  }

  private void SwigDirectorMethodvisitIntegerProperty(IntPtr property) {
    visitIntegerProperty((property == IntPtr.Zero) ? null : new IItemIntegerProperty(property, false));
  }

  private void SwigDirectorMethodvisitMetaLinkProperty(IntPtr property) {
    visitMetaLinkProperty((property == IntPtr.Zero) ? null : new IItemMetaLinkProperty(property, false));
  }

  private void SwigDirectorMethodvisitNumberProperty(IntPtr property) {
    visitNumberProperty((property == IntPtr.Zero) ? null : new IItemNumberProperty(property, false));
  }

  private void SwigDirectorMethodvisitStringProperty(IntPtr property) {
    visitStringProperty((property == IntPtr.Zero) ? null : new IItemStringProperty(property, false));
  }

  private void SwigDirectorMethodvisitUserProperty(IntPtr property) {
    visitUserProperty((property == IntPtr.Zero) ? null : new IItemUserProperty(property, false));
  }

  private void SwigDirectorMethodvisitVersionProperty(IntPtr property) {
    // This is the last director method, at index 7. A new visit needs its own delegate type,
    // field, types array, registration and director method, all at one index.
    visitVersionProperty((property == IntPtr.Zero) ? null : new IItemVersionProperty(property, false));
  }

  static IItemPropertyVisitor() {
    {
      // Each array holds the single parameter type of the visit with the same index; for example,
      // swigMethodTypes5 holds IItemStringProperty for visitStringProperty.
      Type[] svars = new Type[1];
      svars[0] = typeof(IItemBooleanProperty);
      swigMethodTypes0 = svars;
      svars = new Type[1];
      svars[0] = typeof(IItemDateTimeProperty);
      swigMethodTypes1 = svars;
      svars = new Type[1];
      svars[0] = typeof(IItemIntegerProperty);
      swigMethodTypes2 = svars;
      svars = new Type[1];
      svars[0] = typeof(IItemMetaLinkProperty);
      swigMethodTypes3 = svars;
      svars = new Type[1];
      svars[0] = typeof(IItemNumberProperty);
      swigMethodTypes4 = svars;
      svars = new Type[1];
      svars[0] = typeof(IItemStringProperty);
      swigMethodTypes5 = svars;
      svars = new Type[1];
      svars[0] = typeof(IItemUserProperty);
      swigMethodTypes6 = svars;
      svars = new Type[1];
      svars[0] = typeof(IItemVersionProperty);
      swigMethodTypes7 = svars;
    }
  }
  /// <summary>
  /// SwigDirectorConnect reads these on every public construction; the static constructor fills
  /// them before any instance exists.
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
