/*
 * Lets managed code observe three native notifications: transform started, transform complete and
 * web identity. The public constructor creates a native observer owned by this wrapper and then
 * connects handlers. Reflection finds which handlers a derived class overrides, and a delegate is
 * built for those alone. The delegates are handed to native code. When native code invokes one,
 * the raw pointer is wrapped without ownership and passed to the virtual handler. Handlers that
 * are not overridden forward to the native implementation.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IHermesConfigObserver : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IHermesConfigObserver(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IHermesConfigObserver obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IHermesConfigObserver() {
    // Passes false so that overrides can tell they are running on the finalizer thread. An owned
    // native object is still deleted.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IHermesConfigObserver(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The base version forwards to native code, and a null notification is sent as a zero pointer
  /// through getCPtr. Overriding this method in a derived class is what makes SwigDirectorConnect
  /// register a delegate for it.
  /// </summary>
  public virtual void handleHermesTransformStartNotification(IHermesTransformStartedNotification startNotification) {
    ZenvoLinPINVOKE.IHermesConfigObserver_handleHermesTransformStartNotification(swigCPtr, IHermesTransformStartedNotification.getCPtr(startNotification));
  }

  public virtual void handleHermesTransformCompleteNotification(IHermesTransformCompleteNotification completeNotification) {
    ZenvoLinPINVOKE.IHermesConfigObserver_handleHermesTransformCompleteNotification(swigCPtr, IHermesTransformCompleteNotification.getCPtr(completeNotification));
  }

  public virtual void handleWebIdentityNotification(IHermesWebIdentityNotification notification) {
    ZenvoLinPINVOKE.IHermesConfigObserver_handleWebIdentityNotification(swigCPtr, IHermesWebIdentityNotification.getCPtr(notification));
  }

  /// <summary>
  /// Creates a native observer that this wrapper owns and then connects the overridden handlers.
  /// Connecting needs swigCPtr, so it must follow the chained constructor.
  /// </summary>
  public IHermesConfigObserver() : this(ZenvoLinPINVOKE.new_IHermesConfigObserver(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // Only handlers overridden below IHermesConfigObserver get a delegate. The others stay null
    // and are passed to native code as null.
    if (SwigDerivedClassHasMethod("handleHermesTransformStartNotification", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIHermesConfigObserver_0(SwigDirectorMethodhandleHermesTransformStartNotification);
    if (SwigDerivedClassHasMethod("handleHermesTransformCompleteNotification", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIHermesConfigObserver_1(SwigDirectorMethodhandleHermesTransformCompleteNotification);
    if (SwigDerivedClassHasMethod("handleWebIdentityNotification", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIHermesConfigObserver_2(SwigDirectorMethodhandleWebIdentityNotification);
    ZenvoLinPINVOKE.IHermesConfigObserver_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // Looks up the handler with its exact parameter types on the runtime type, including
    // non-public methods. If the declaring type is a subclass, a derived class overrode the
    // handler. For a plain IHermesConfigObserver the declaring type is the class itself, so the
    // result is false.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IHermesConfigObserver));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodhandleHermesTransformStartNotification(IntPtr startNotification) {
    // The pointer is wrapped without ownership, so disposing the wrapper never deletes the
    // notification. A zero pointer becomes null before the virtual handler runs.
    handleHermesTransformStartNotification((startNotification == IntPtr.Zero) ? null : new IHermesTransformStartedNotification(startNotification, false));
  }

  private void SwigDirectorMethodhandleHermesTransformCompleteNotification(IntPtr completeNotification) {
    handleHermesTransformCompleteNotification((completeNotification == IntPtr.Zero) ? null : new IHermesTransformCompleteNotification(completeNotification, false));
  }

  private void SwigDirectorMethodhandleWebIdentityNotification(IntPtr notification) {
    handleWebIdentityNotification((notification == IntPtr.Zero) ? null : new IHermesWebIdentityNotification(notification, false));
  }

  public delegate void SwigDelegateIHermesConfigObserver_0(IntPtr startNotification);
  public delegate void SwigDelegateIHermesConfigObserver_1(IntPtr completeNotification);
  public delegate void SwigDelegateIHermesConfigObserver_2(IntPtr notification);

  /// <summary>
  /// The delegates are kept in fields so they stay reachable while native code may call them. If
  /// the GC collected one, the native side would be left holding a dangling callback.
  /// </summary>
  private SwigDelegateIHermesConfigObserver_0 swigDelegate0;
  private SwigDelegateIHermesConfigObserver_1 swigDelegate1;
  private SwigDelegateIHermesConfigObserver_2 swigDelegate2;

  /// <summary>
  /// Each array holds the parameter list used to find one handler overload exactly by reflection.
  /// </summary>
  static Type[] swigMethodTypes0 = new Type[] { typeof(IHermesTransformStartedNotification) };
  static Type[] swigMethodTypes1 = new Type[] { typeof(IHermesTransformCompleteNotification) };
  static Type[] swigMethodTypes2 = new Type[] { typeof(IHermesWebIdentityNotification) };
}

}
