/*
 * Wraps a native observer so managed code can call its six handlers and also receive them as
 * callbacks. The public constructor creates and owns a native instance. It then uses reflection to
 * find which handlers a subclass overrides and hands one delegate per overridden handler to native
 * code; handlers that are not overridden are passed as null. Each callback wraps its raw pointer,
 * or null for a zero pointer, and calls the virtual handler. Dispose releases the native instance
 * once, under a lock, whether it is called directly or from the finalizer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IAppObserver : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper; HandleRef keeps the wrapper reachable until each
  /// native call that receives it returns. Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Returns a zero handle for null, so a missing observer reaches native code as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(IAppObserver obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
  /// <summary>
  /// The base bodies forward to the native handler. A subclass override replaces them, and native
  /// callbacks reach that override through the director methods below.
  /// </summary>
  public virtual void handleInitializationCompleteNotification(IAppInitializationCompleteNotification notification) {
    ZenvoLinPINVOKE.IAppObserver_handleInitializationCompleteNotification(swigCPtr, IAppInitializationCompleteNotification.getCPtr(notification));
  }

  public virtual void handleInitializationFailedNotification(IAppInitializationFailedNotification notification) {
    ZenvoLinPINVOKE.IAppObserver_handleInitializationFailedNotification(swigCPtr, IAppInitializationFailedNotification.getCPtr(notification));
  }

  public virtual void handleUserSettingsChallenge(IAppUserSettingsChallengeMessage challengeMessage) {
    ZenvoLinPINVOKE.IAppObserver_handleUserSettingsChallenge(swigCPtr, IAppUserSettingsChallengeMessage.getCPtr(challengeMessage));
  }

  public virtual void handleSettingsChallenge(IAppSettingsChallengeMessage challengeMessage) {
    ZenvoLinPINVOKE.IAppObserver_handleSettingsChallenge(swigCPtr, IAppSettingsChallengeMessage.getCPtr(challengeMessage));
  }

  public virtual void handleSettingsNotification(IAppSettingsNotification notification) {
    ZenvoLinPINVOKE.IAppObserver_handleSettingsNotification(swigCPtr, IAppSettingsNotification.getCPtr(notification));
  }

  public virtual void handleSettingsErrorNotification(IAppSettingsErrorNotification notification) {
    ZenvoLinPINVOKE.IAppObserver_handleSettingsErrorNotification(swigCPtr, IAppSettingsErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// True while this wrapper must delete the native instance; it is cleared on first release, so
  /// the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal IAppObserver(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  ~IAppObserver() {
      Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The explicit path and the finalizer path both end here. The lock and the zeroed handle make a
  /// second call a no-op, and the native delete runs only if this wrapper owned the instance.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IAppObserver(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Creates a native instance owned by this wrapper, then connects callbacks. The handle must be
  /// set before connecting, because the connect call passes swigCPtr.
  /// </summary>
  public IAppObserver()
    : this(ZenvoLinPINVOKE.new_IAppObserver(), true) {
    SwigDirectorConnect();
  }

  public delegate void SwigDelegateIAppObserver_0(IntPtr notification);
  public delegate void SwigDelegateIAppObserver_1(IntPtr notification);
  public delegate void SwigDelegateIAppObserver_2(IntPtr challengeMessage);
  public delegate void SwigDelegateIAppObserver_3(IntPtr challengeMessage);
  public delegate void SwigDelegateIAppObserver_4(IntPtr notification);
  public delegate void SwigDelegateIAppObserver_5(IntPtr notification);

  /// <summary>
  /// The delegates are kept in fields so they stay reachable as long as this object does. A
  /// delegate handed to native code and then collected would leave the native side calling a dead
  /// function pointer.
  /// </summary>
  private SwigDelegateIAppObserver_0 swigDelegate0;
  private SwigDelegateIAppObserver_1 swigDelegate1;
  private SwigDelegateIAppObserver_2 swigDelegate2;
  private SwigDelegateIAppObserver_3 swigDelegate3;
  private SwigDelegateIAppObserver_4 swigDelegate4;
  private SwigDelegateIAppObserver_5 swigDelegate5;

  /// <summary>
  /// Example: a subclass that overrides only handleSettingsNotification gets swigDelegate4 set, and
  /// the other five are passed as null, so native code calls back only for that event.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("handleInitializationCompleteNotification", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIAppObserver_0(SwigDirectorMethodhandleInitializationCompleteNotification);
    if (SwigDerivedClassHasMethod("handleInitializationFailedNotification", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIAppObserver_1(SwigDirectorMethodhandleInitializationFailedNotification);
    if (SwigDerivedClassHasMethod("handleUserSettingsChallenge", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIAppObserver_2(SwigDirectorMethodhandleUserSettingsChallenge);
    if (SwigDerivedClassHasMethod("handleSettingsChallenge", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIAppObserver_3(SwigDirectorMethodhandleSettingsChallenge);
    if (SwigDerivedClassHasMethod("handleSettingsNotification", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIAppObserver_4(SwigDirectorMethodhandleSettingsNotification);
    if (SwigDerivedClassHasMethod("handleSettingsErrorNotification", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIAppObserver_5(SwigDirectorMethodhandleSettingsErrorNotification);
    ZenvoLinPINVOKE.IAppObserver_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  /// <summary>
  /// Looks up the method on the runtime type with exactly one parameter of the listed type. When no
  /// subclass overrides it, the declaring type is IAppObserver itself, which IsSubclassOf reports
  /// as false.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IAppObserver));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Callback target for native code. The wrapper is built with false as the ownership flag, and a
  /// zero pointer reaches the handler as null; the five methods below follow the same rule.
  /// </summary>
  private void SwigDirectorMethodhandleInitializationCompleteNotification(IntPtr notification) {
    handleInitializationCompleteNotification((notification == IntPtr.Zero) ? null : new IAppInitializationCompleteNotification(notification, false));
  }

  private void SwigDirectorMethodhandleInitializationFailedNotification(IntPtr notification) {
    handleInitializationFailedNotification((notification == IntPtr.Zero) ? null : new IAppInitializationFailedNotification(notification, false));
  }

  private void SwigDirectorMethodhandleUserSettingsChallenge(IntPtr challengeMessage) {
    handleUserSettingsChallenge((challengeMessage == IntPtr.Zero) ? null : new IAppUserSettingsChallengeMessage(challengeMessage, false));
  }

  private void SwigDirectorMethodhandleSettingsChallenge(IntPtr challengeMessage) {
    handleSettingsChallenge((challengeMessage == IntPtr.Zero) ? null : new IAppSettingsChallengeMessage(challengeMessage, false));
  }

  private void SwigDirectorMethodhandleSettingsNotification(IntPtr notification) {
    handleSettingsNotification((notification == IntPtr.Zero) ? null : new IAppSettingsNotification(notification, false));
  }

  private void SwigDirectorMethodhandleSettingsErrorNotification(IntPtr notification) {
    handleSettingsErrorNotification((notification == IntPtr.Zero) ? null : new IAppSettingsErrorNotification(notification, false));
  }

  /// <summary>
  /// Builds the one-parameter signatures that SwigDerivedClassHasMethod matches against. A static
  /// constructor runs before any instance constructor, so these are set before SwigDirectorConnect
  /// reads them.
  /// </summary>
  static IAppObserver() {
    {
      Type[] svars = new Type[1];
      svars[0] = typeof(IAppInitializationCompleteNotification);
      swigMethodTypes0 = svars;
      svars = new Type[1];
      svars[0] = typeof(IAppInitializationFailedNotification);
      swigMethodTypes1 = svars;
      svars = new Type[1];
      svars[0] = typeof(IAppUserSettingsChallengeMessage);
      swigMethodTypes2 = svars;
      svars = new Type[1];
      svars[0] = typeof(IAppSettingsChallengeMessage);
      swigMethodTypes3 = svars;
      svars = new Type[1];
      svars[0] = typeof(IAppSettingsNotification);
      swigMethodTypes4 = svars;
      svars = new Type[1];
      svars[0] = typeof(IAppSettingsErrorNotification);
      swigMethodTypes5 = svars;
    }
  }
  /// <summary>
  /// Index n matches handler n and delegate n in SwigDirectorConnect.
  /// </summary>
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;
  private static Type[] swigMethodTypes3;
  private static Type[] swigMethodTypes4;
  private static Type[] swigMethodTypes5;
}

}
