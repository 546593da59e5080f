/*
 * Lets managed code receive sync notifications from a native observer and also forward calls to
 * it. Each public handler passes its notification's native handle to the matching ZenvoLinPINVOKE
 * function. When a subclass is built through the public constructor, a native observer is created.
 * SwigDirectorConnect then hands the native side one delegate for each handler the subclass
 * overrides. A native callback reaches a private SwigDirectorMethod wrapper, which turns the raw
 * pointer into a non-owning notification wrapper and calls the virtual handler, so the override
 * runs. Native memory is released by Dispose or the finalizer only while this object owns it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ISyncObserver : IDisposable {
  /// <summary>
  /// Native handle to the observer. HandleRef keeps this wrapper reachable during each interop call
  /// that receives it. Dispose resets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native observer. It is set from the constructor
  /// argument and cleared before deletion, so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without connecting any callbacks. cMemoryOwn decides whether
  /// Dispose deletes the native object.
  /// </summary>
  internal ISyncObserver(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ISyncObserver obj) {
    // A null wrapper becomes a zero handle, so native calls receive a null pointer instead of
    // failing here with a null reference.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISyncObserver() {
    // The finalizer passes false, but Dispose(bool) does the same work either way: it deletes the
    // native observer only if this wrapper still owns it.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    // The native object has already been released, so the finalizer does not need to run.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking on this stops two concurrent Dispose calls from both deleting the native object.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        // Ownership is cleared before the delete, so a second Dispose finds no ownership and skips
        // it.
        swigCMemOwn = false;
        ZenvoLinPINVOKE.delete_ISyncObserver(swigCPtr);
      }
      // The handle is zeroed even for non-owning wrappers, so any later call passes a null pointer
      // to native code.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// Each handler below works the same way. The base version forwards the notification's handle to
  /// the native observer's handler. A subclass overrides it to receive notifications that native
  /// code sends back through the connected delegates.
  /// </summary>
  public virtual void handleSyncAccountStartNotification(ISyncAccountStartedNotification startNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncAccountStartNotification(swigCPtr, ISyncAccountStartedNotification.getCPtr(startNotification));
  }

  public virtual void handleSyncAccountProgressChangeNotification(ISyncAccountProgressChangeNotification progressChangeNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncAccountProgressChangeNotification(swigCPtr, ISyncAccountProgressChangeNotification.getCPtr(progressChangeNotification));
  }

  public virtual void handleSyncAccountCompleteNotification(ISyncAccountCompleteNotification completeNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncAccountCompleteNotification(swigCPtr, ISyncAccountCompleteNotification.getCPtr(completeNotification));
  }

  public virtual void handleSyncAccountCancelledNotification(ISyncAccountCancelledNotification cancelledNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncAccountCancelledNotification(swigCPtr, ISyncAccountCancelledNotification.getCPtr(cancelledNotification));
  }

  public virtual void handleSyncAccountStateNotification(ISyncAccountStateNotification stateNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncAccountStateNotification(swigCPtr, ISyncAccountStateNotification.getCPtr(stateNotification));
  }

  public virtual void handleSyncAccountErrorNotification(ISyncAccountErrorNotification errNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncAccountErrorNotification(swigCPtr, ISyncAccountErrorNotification.getCPtr(errNotification));
  }

  public virtual void handleSyncItemErrorNotification(ISyncItemErrorNotification errNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncItemErrorNotification(swigCPtr, ISyncItemErrorNotification.getCPtr(errNotification));
  }

  public virtual void handleSyncCleanCompleteNotification(ISyncCleanCompleteNotification notif) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncCleanCompleteNotification(swigCPtr, ISyncCleanCompleteNotification.getCPtr(notif));
  }

  public virtual void handleSyncCleanErrorNotification(ISyncCleanErrorNotification notif) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncCleanErrorNotification(swigCPtr, ISyncCleanErrorNotification.getCPtr(notif));
  }

  public virtual void handleSyncUploadErrorNotification(ISyncUploadErrorNotification uploadErrNotification) {
    ZenvoLinPINVOKE.ISyncObserver_handleSyncUploadErrorNotification(swigCPtr, ISyncUploadErrorNotification.getCPtr(uploadErrNotification));
  }

  /// <summary>
  /// The public constructor creates a new owned native observer and then connects callbacks. The
  /// internal constructor skips this step, so a wrapper around an existing native pointer never
  /// routes native calls to managed overrides.
  /// </summary>
  public ISyncObserver() : this(ZenvoLinPINVOKE.new_ISyncObserver(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // Each check pairs a handler name with its parameter-type array. Only overridden handlers get
    // a delegate; the rest stay null when passed to the native connect call.
    if (SwigDerivedClassHasMethod("handleSyncAccountStartNotification", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateISyncObserver_0(SwigDirectorMethodhandleSyncAccountStartNotification);
    if (SwigDerivedClassHasMethod("handleSyncAccountProgressChangeNotification", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateISyncObserver_1(SwigDirectorMethodhandleSyncAccountProgressChangeNotification);
    if (SwigDerivedClassHasMethod("handleSyncAccountCompleteNotification", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateISyncObserver_2(SwigDirectorMethodhandleSyncAccountCompleteNotification);
    if (SwigDerivedClassHasMethod("handleSyncAccountCancelledNotification", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateISyncObserver_3(SwigDirectorMethodhandleSyncAccountCancelledNotification);
    if (SwigDerivedClassHasMethod("handleSyncAccountStateNotification", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateISyncObserver_4(SwigDirectorMethodhandleSyncAccountStateNotification);
    if (SwigDerivedClassHasMethod("handleSyncAccountErrorNotification", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateISyncObserver_5(SwigDirectorMethodhandleSyncAccountErrorNotification);
    if (SwigDerivedClassHasMethod("handleSyncItemErrorNotification", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateISyncObserver_6(SwigDirectorMethodhandleSyncItemErrorNotification);
    if (SwigDerivedClassHasMethod("handleSyncCleanCompleteNotification", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateISyncObserver_7(SwigDirectorMethodhandleSyncCleanCompleteNotification);
    if (SwigDerivedClassHasMethod("handleSyncCleanErrorNotification", swigMethodTypes8))
      swigDelegate8 = new SwigDelegateISyncObserver_8(SwigDirectorMethodhandleSyncCleanErrorNotification);
    if (SwigDerivedClassHasMethod("handleSyncUploadErrorNotification", swigMethodTypes9))
      swigDelegate9 = new SwigDelegateISyncObserver_9(SwigDirectorMethodhandleSyncUploadErrorNotification);
    // Passes all ten delegate fields in the fixed order 0 to 9, matching the handler order.
    // Keeping them in fields holds them reachable from this object while the native side may call
    // through them.
    ZenvoLinPINVOKE.ISyncObserver_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // Looks up the handler on the runtime type by name and exact parameter types, public or
    // non-public. The lookup returns the most derived declaration of that signature.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, methodTypes, null);
    // If the subclass does not override the handler, the declaring type is ISyncObserver itself,
    // and IsSubclassOf returns false because a type is not its own subclass. Example: a subclass
    // that overrides only handleSyncItemErrorNotification gets swigDelegate6 and no other
    // delegate.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ISyncObserver));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodhandleSyncAccountStartNotification(IntPtr startNotification) {
    // Called from native code. A zero pointer is passed on as null. Otherwise the notification is
    // wrapped without ownership, so disposing or finalizing the wrapper never deletes the native
    // notification. The other nine wrappers below follow the same rule.
    handleSyncAccountStartNotification((startNotification == IntPtr.Zero) ? null : new ISyncAccountStartedNotification(startNotification, false));
  }

  private void SwigDirectorMethodhandleSyncAccountProgressChangeNotification(IntPtr progressChangeNotification) {
    handleSyncAccountProgressChangeNotification((progressChangeNotification == IntPtr.Zero) ? null : new ISyncAccountProgressChangeNotification(progressChangeNotification, false));
  }

  private void SwigDirectorMethodhandleSyncAccountCompleteNotification(IntPtr completeNotification) {
    handleSyncAccountCompleteNotification((completeNotification == IntPtr.Zero) ? null : new ISyncAccountCompleteNotification(completeNotification, false));
  }

  private void SwigDirectorMethodhandleSyncAccountCancelledNotification(IntPtr cancelledNotification) {
    handleSyncAccountCancelledNotification((cancelledNotification == IntPtr.Zero) ? null : new ISyncAccountCancelledNotification(cancelledNotification, false));
  }

  private void SwigDirectorMethodhandleSyncAccountStateNotification(IntPtr stateNotification) {
    handleSyncAccountStateNotification((stateNotification == IntPtr.Zero) ? null : new ISyncAccountStateNotification(stateNotification, false));
  }

  private void SwigDirectorMethodhandleSyncAccountErrorNotification(IntPtr errNotification) {
    handleSyncAccountErrorNotification((errNotification == IntPtr.Zero) ? null : new ISyncAccountErrorNotification(errNotification, false));
  }

  private void SwigDirectorMethodhandleSyncItemErrorNotification(IntPtr errNotification) {
    handleSyncItemErrorNotification((errNotification == IntPtr.Zero) ? null : new ISyncItemErrorNotification(errNotification, false));
  }

  private void SwigDirectorMethodhandleSyncCleanCompleteNotification(IntPtr notif) {
    handleSyncCleanCompleteNotification((notif == IntPtr.Zero) ? null : new ISyncCleanCompleteNotification(notif, false));
  }

  private void SwigDirectorMethodhandleSyncCleanErrorNotification(IntPtr notif) {
    handleSyncCleanErrorNotification((notif == IntPtr.Zero) ? null : new ISyncCleanErrorNotification(notif, false));
  }

  private void SwigDirectorMethodhandleSyncUploadErrorNotification(IntPtr uploadErrNotification) {
    handleSyncUploadErrorNotification((uploadErrNotification == IntPtr.Zero) ? null : new ISyncUploadErrorNotification(uploadErrNotification, false));
  }

  /// <summary>
  /// Delegate signatures for the native callbacks. Each takes the raw notification pointer. The
  /// number suffix links the delegate, its field and its type array for one handler.
  /// </summary>
  public delegate void SwigDelegateISyncObserver_0(IntPtr startNotification);
  public delegate void SwigDelegateISyncObserver_1(IntPtr progressChangeNotification);
  public delegate void SwigDelegateISyncObserver_2(IntPtr completeNotification);
  public delegate void SwigDelegateISyncObserver_3(IntPtr cancelledNotification);
  public delegate void SwigDelegateISyncObserver_4(IntPtr stateNotification);
  public delegate void SwigDelegateISyncObserver_5(IntPtr errNotification);
  public delegate void SwigDelegateISyncObserver_6(IntPtr errNotification);
  public delegate void SwigDelegateISyncObserver_7(IntPtr notif);
  public delegate void SwigDelegateISyncObserver_8(IntPtr notif);
  public delegate void SwigDelegateISyncObserver_9(IntPtr uploadErrNotification);

  /// <summary>
  /// Each field stays null unless SwigDirectorConnect found an override for the matching handler.
  /// </summary>
  private SwigDelegateISyncObserver_0 swigDelegate0;
  private SwigDelegateISyncObserver_1 swigDelegate1;
  private SwigDelegateISyncObserver_2 swigDelegate2;
  private SwigDelegateISyncObserver_3 swigDelegate3;
  private SwigDelegateISyncObserver_4 swigDelegate4;
  private SwigDelegateISyncObserver_5 swigDelegate5;
  private SwigDelegateISyncObserver_6 swigDelegate6;
  private SwigDelegateISyncObserver_7 swigDelegate7;
  private SwigDelegateISyncObserver_8 swigDelegate8;
  private SwigDelegateISyncObserver_9 swigDelegate9;

  /// <summary>
  /// Parameter-type arrays used by the reflection lookup. Each must list exactly the handler's
  /// parameter type, or GetMethod will not match that handler.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(ISyncAccountStartedNotification) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(ISyncAccountProgressChangeNotification) };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(ISyncAccountCompleteNotification) };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(ISyncAccountCancelledNotification) };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(ISyncAccountStateNotification) };
  private static Type[] swigMethodTypes5 = new Type[] { typeof(ISyncAccountErrorNotification) };
  private static Type[] swigMethodTypes6 = new Type[] { typeof(ISyncItemErrorNotification) };
  private static Type[] swigMethodTypes7 = new Type[] { typeof(ISyncCleanCompleteNotification) };
  private static Type[] swigMethodTypes8 = new Type[] { typeof(ISyncCleanErrorNotification) };
  private static Type[] swigMethodTypes9 = new Type[] { typeof(ISyncUploadErrorNotification) };
}

}
