/*
 * Wraps a native observer that receives item-stream and location notifications, so managed code
 * can both forward notifications to it and receive them by overriding the virtual handle methods.
 * The public constructor creates and owns a native object, then registers callbacks with it. A
 * callback is registered only for each handler that a subclass overrides, and each registered
 * callback is kept alive in a delegate field. When native code fires a callback, a private bridge
 * method wraps the raw pointer in a non-owning managed notification and calls the virtual handler.
 * Dispose deletes the native object only when this wrapper owns it.
 */
using global::System;
using global::System.Runtime.InteropServices;

namespace ZenvoLin {
/// <summary>
/// To receive a notification, a subclass overrides the matching handle method with exactly the same
/// single parameter type; the type lookup during construction finds overrides only by that
/// signature.
/// </summary>
public class IItemStreamObserver : IDisposable {
  /// <summary>
  /// Native address of the observer, wrapped in a HandleRef so this wrapper stays reachable while a
  /// native call that uses it is running; it is set to zero on disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper is responsible for deleting the native object; it is cleared before
  /// the delete so a second Dispose cannot delete it again.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without registering any callbacks, and cMemoryOwn decides
  /// whether Dispose will delete that native object.
  /// </summary>
  internal IItemStreamObserver(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives native calls the handle to pass for an argument; a null observer becomes a zero handle
  /// rather than throwing.
  /// </summary>
  internal static HandleRef getCPtr(IItemStreamObserver obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, so an owned native object is still deleted, on the
  /// finalizer thread.
  /// </summary>
  ~IItemStreamObserver() {
    Dispose(false);
  }

  /// <summary>
  /// After releasing, finalization is suppressed so the finalizer does not run a second release.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps a user call and the finalizer from releasing at the same time. If the handle is
  /// already zero, nothing happens, so repeated calls are harmless. For a wrapper built with
  /// cMemoryOwn false, only the handle is zeroed and the native object is left alone. For an owning
  /// wrapper, the flag is cleared, the native delete runs once, and then the handle is zeroed.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemStreamObserver(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The base implementation passes the notification to the native handler; a null argument becomes
  /// a zero handle. A subclass override replaces this call entirely unless it calls base.
  /// </summary>
  public virtual void handleAddNotification(IItemStreamsAddedNotification streamsAddedNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleAddNotification(swigCPtr, IItemStreamsAddedNotification.getCPtr(streamsAddedNotification));
  }

  /// <summary>
  /// Forwards an add-error notification to the native handler in the same way as
  /// handleAddNotification.
  /// </summary>
  public virtual void handleAddErrorNotification(IItemStreamAddErrorNotification streamAddErrorNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleAddErrorNotification(swigCPtr, IItemStreamAddErrorNotification.getCPtr(streamAddErrorNotification));
  }

  /// <summary>
  /// Forwards a streams-removed notification to the native handler.
  /// </summary>
  public virtual void handleRemoveNotification(IItemStreamsRemovedNotification streamsRemovedNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleRemoveNotification(swigCPtr, IItemStreamsRemovedNotification.getCPtr(streamsRemovedNotification));
  }

  public virtual void handleRemoveErrorNotification(IItemStreamRemoveErrorNotification streamRemoveErrorNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleRemoveErrorNotification(swigCPtr, IItemStreamRemoveErrorNotification.getCPtr(streamRemoveErrorNotification));
  }

  /// <summary>
  /// Forwards the streams-get notification; this handler matches delegate 4 and type list 4 in the
  /// connect step.
  /// </summary>
  public virtual void handleGetNotification(IItemStreamsGetNotification streamsGetNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleGetNotification(swigCPtr, IItemStreamsGetNotification.getCPtr(streamsGetNotification));
  }

  /// <summary>
  /// Forwards the display-name challenge message to the native handler, and is overridable like the
  /// other handlers.
  /// </summary>
  public virtual void handleDisplayNameChallenge(IItemStreamDisplayNameChallengeMessage streamDisplayNameChallengeMessage) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleDisplayNameChallenge(swigCPtr, IItemStreamDisplayNameChallengeMessage.getCPtr(streamDisplayNameChallengeMessage));
  }

  public virtual void handleDisplayNameNotification(IItemStreamDisplayNameNotification streamDisplayNameNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleDisplayNameNotification(swigCPtr, IItemStreamDisplayNameNotification.getCPtr(streamDisplayNameNotification));
  }

  public virtual void handleDisplayNameErrorNotification(IItemStreamDisplayNameErrorNotification streamDisplayNameErrorNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleDisplayNameErrorNotification(swigCPtr, IItemStreamDisplayNameErrorNotification.getCPtr(streamDisplayNameErrorNotification));
  }

  public virtual void handleDisplayNameCancelNotification(IItemStreamDisplayNameCancelNotification streamDisplayNameCancelNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleDisplayNameCancelNotification(swigCPtr, IItemStreamDisplayNameCancelNotification.getCPtr(streamDisplayNameCancelNotification));
  }

  /// <summary>
  /// The argument is typed as the locations-added notification, and that type is what decides which
  /// native entry and which override lookup apply.
  /// </summary>
  public virtual void handleLocationsAddedNotification(IItemStreamLocationsAddedNotification streamLocationsUpdatedNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationsAddedNotification(swigCPtr, IItemStreamLocationsAddedNotification.getCPtr(streamLocationsUpdatedNotification));
  }

  /// <summary>
  /// The argument is typed as the locations-updated notification and goes to the matching native
  /// entry.
  /// </summary>
  public virtual void handleLocationsUpdatedNotification(IItemStreamLocationsUpdatedNotification streamLocationsAddedNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationsUpdatedNotification(swigCPtr, IItemStreamLocationsUpdatedNotification.getCPtr(streamLocationsAddedNotification));
  }

  public virtual void handleLocationAddErrorNotification(IItemStreamLocationAddErrorNotification streamLocationAddErrorNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationAddErrorNotification(swigCPtr, IItemStreamLocationAddErrorNotification.getCPtr(streamLocationAddErrorNotification));
  }

  public virtual void handleLocationsRemovedNotification(IItemStreamLocationsRemovedNotification streamLocationsRemovedNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationsRemovedNotification(swigCPtr, IItemStreamLocationsRemovedNotification.getCPtr(streamLocationsRemovedNotification));
  }

  public virtual void handleLocationRemoveErrorNotification(IItemStreamLocationRemoveErrorNotification streamLocationRemoveErrorNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationRemoveErrorNotification(swigCPtr, IItemStreamLocationRemoveErrorNotification.getCPtr(streamLocationRemoveErrorNotification));
  }

  /// <summary>
  /// Forwards the locations-get notification; it is the last of the item-stream handlers, and index
  /// 14 is its position in the connect step.
  /// </summary>
  public virtual void handleLocationsGetNotification(IItemStreamLocationsGetNotification streamLocationsGetNotification) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationsGetNotification(swigCPtr, IItemStreamLocationsGetNotification.getCPtr(streamLocationsGetNotification));
  }

  /// <summary>
  /// The handlers from here on take location-settings and view-selection types rather than
  /// item-stream types, but they forward to native code in the same way.
  /// </summary>
  public virtual void handleLocationSettingsNotification(ILocationSettingsNotification notif) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationSettingsNotification(swigCPtr, ILocationSettingsNotification.getCPtr(notif));
  }

  public virtual void handleLocationSelectableViewsNotification(ILocationSelectableViewsNotification notif) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationSelectableViewsNotification(swigCPtr, ILocationSelectableViewsNotification.getCPtr(notif));
  }

  public virtual void handleLocationSelectedViewsNotification(ILocationSelectedViewsNotification notif) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationSelectedViewsNotification(swigCPtr, ILocationSelectedViewsNotification.getCPtr(notif));
  }

  public virtual void handleLocationSetViewsErrorNotification(ILocationSetViewsErrorNotification notif) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationSetViewsErrorNotification(swigCPtr, ILocationSetViewsErrorNotification.getCPtr(notif));
  }

  public virtual void handleLocationSetViewsCancelNotification(ILocationSetViewsCancelNotification notif) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationSetViewsCancelNotification(swigCPtr, ILocationSetViewsCancelNotification.getCPtr(notif));
  }

  /// <summary>
  /// Forwards the set-views challenge, which is the last handler at index 20; a new handler would
  /// need its own native entry, delegate, type list and connect argument.
  /// </summary>
  public virtual void handleLocationSetViewsChallenge(ILocationSetViewsChallengeMessage challengeMessage) {
    ZenvoLinPINVOKE.IItemStreamObserver_handleLocationSetViewsChallenge(swigCPtr, ILocationSetViewsChallengeMessage.getCPtr(challengeMessage));
  }

  /// <summary>
  /// The chained constructor must run first so swigCPtr holds the newly created, owned native
  /// object before the callbacks are registered against it.
  /// </summary>
  public IItemStreamObserver() : this(ZenvoLinPINVOKE.new_IItemStreamObserver(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// For each of the 21 handlers, a delegate is created only when the runtime type overrides that
  /// handler; otherwise its field stays null and null is passed for that slot. Storing the
  /// delegates in instance fields keeps them reachable for as long as this object lives, which is
  /// needed because native code holds function pointers to them.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("handleAddNotification", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIItemStreamObserver_0(SwigDirectorMethodhandleAddNotification);
    if (SwigDerivedClassHasMethod("handleAddErrorNotification", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIItemStreamObserver_1(SwigDirectorMethodhandleAddErrorNotification);
    if (SwigDerivedClassHasMethod("handleRemoveNotification", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIItemStreamObserver_2(SwigDirectorMethodhandleRemoveNotification);
    if (SwigDerivedClassHasMethod("handleRemoveErrorNotification", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIItemStreamObserver_3(SwigDirectorMethodhandleRemoveErrorNotification);
    if (SwigDerivedClassHasMethod("handleGetNotification", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIItemStreamObserver_4(SwigDirectorMethodhandleGetNotification);
    if (SwigDerivedClassHasMethod("handleDisplayNameChallenge", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIItemStreamObserver_5(SwigDirectorMethodhandleDisplayNameChallenge);
    if (SwigDerivedClassHasMethod("handleDisplayNameNotification", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateIItemStreamObserver_6(SwigDirectorMethodhandleDisplayNameNotification);
    if (SwigDerivedClassHasMethod("handleDisplayNameErrorNotification", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateIItemStreamObserver_7(SwigDirectorMethodhandleDisplayNameErrorNotification);
    if (SwigDerivedClassHasMethod("handleDisplayNameCancelNotification", swigMethodTypes8))
      swigDelegate8 = new SwigDelegateIItemStreamObserver_8(SwigDirectorMethodhandleDisplayNameCancelNotification);
    if (SwigDerivedClassHasMethod("handleLocationsAddedNotification", swigMethodTypes9))
      swigDelegate9 = new SwigDelegateIItemStreamObserver_9(SwigDirectorMethodhandleLocationsAddedNotification);
    if (SwigDerivedClassHasMethod("handleLocationsUpdatedNotification", swigMethodTypes10))
      swigDelegate10 = new SwigDelegateIItemStreamObserver_10(SwigDirectorMethodhandleLocationsUpdatedNotification);
    if (SwigDerivedClassHasMethod("handleLocationAddErrorNotification", swigMethodTypes11))
      swigDelegate11 = new SwigDelegateIItemStreamObserver_11(SwigDirectorMethodhandleLocationAddErrorNotification);
    if (SwigDerivedClassHasMethod("handleLocationsRemovedNotification", swigMethodTypes12))
      swigDelegate12 = new SwigDelegateIItemStreamObserver_12(SwigDirectorMethodhandleLocationsRemovedNotification);
    if (SwigDerivedClassHasMethod("handleLocationRemoveErrorNotification", swigMethodTypes13))
      swigDelegate13 = new SwigDelegateIItemStreamObserver_13(SwigDirectorMethodhandleLocationRemoveErrorNotification);
    if (SwigDerivedClassHasMethod("handleLocationsGetNotification", swigMethodTypes14))
      swigDelegate14 = new SwigDelegateIItemStreamObserver_14(SwigDirectorMethodhandleLocationsGetNotification);
    if (SwigDerivedClassHasMethod("handleLocationSettingsNotification", swigMethodTypes15))
      swigDelegate15 = new SwigDelegateIItemStreamObserver_15(SwigDirectorMethodhandleLocationSettingsNotification);
    if (SwigDerivedClassHasMethod("handleLocationSelectableViewsNotification", swigMethodTypes16))
      swigDelegate16 = new SwigDelegateIItemStreamObserver_16(SwigDirectorMethodhandleLocationSelectableViewsNotification);
    if (SwigDerivedClassHasMethod("handleLocationSelectedViewsNotification", swigMethodTypes17))
      swigDelegate17 = new SwigDelegateIItemStreamObserver_17(SwigDirectorMethodhandleLocationSelectedViewsNotification);
    if (SwigDerivedClassHasMethod("handleLocationSetViewsErrorNotification", swigMethodTypes18))
      swigDelegate18 = new SwigDelegateIItemStreamObserver_18(SwigDirectorMethodhandleLocationSetViewsErrorNotification);
    if (SwigDerivedClassHasMethod("handleLocationSetViewsCancelNotification", swigMethodTypes19))
      swigDelegate19 = new SwigDelegateIItemStreamObserver_19(SwigDirectorMethodhandleLocationSetViewsCancelNotification);
    if (SwigDerivedClassHasMethod("handleLocationSetViewsChallenge", swigMethodTypes20))
      swigDelegate20 = new SwigDelegateIItemStreamObserver_20(SwigDirectorMethodhandleLocationSetViewsChallenge);
    // The delegates are passed in index order 0 to 20, and each position must match the native
    // side's callback order.
    ZenvoLinPINVOKE.IItemStreamObserver_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15, swigDelegate16, swigDelegate17, swigDelegate18, swigDelegate19, swigDelegate20);
  }

  /// <summary>
  /// Looks up the handler by name and exact parameter types among public and non-public instance
  /// methods of the runtime type. For a plain IItemStreamObserver, the declaring type is the class
  /// itself, and IsSubclassOf returns false for the same type. For a subclass Foo that overrides
  /// handleGetNotification, the lookup returns Foo's override, Foo is a subclass, and so the result
  /// is true.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IItemStreamObserver));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Native code calls this bridge with a raw pointer. A zero pointer becomes null; any other
  /// pointer is wrapped with ownership false, so disposing or finalizing the wrapper never deletes
  /// the native notification. The virtual call then dispatches to the subclass override.
  /// </summary>
  private void SwigDirectorMethodhandleAddNotification(IntPtr streamsAddedNotification) {
    handleAddNotification(streamsAddedNotification == IntPtr.Zero ? null : new IItemStreamsAddedNotification(streamsAddedNotification, false));
  }

  /// <summary>
  /// The bridge for add-error notifications follows the same pattern of null for zero and a
  /// non-owning wrapper otherwise.
  /// </summary>
  private void SwigDirectorMethodhandleAddErrorNotification(IntPtr streamAddErrorNotification) {
    handleAddErrorNotification(streamAddErrorNotification == IntPtr.Zero ? null : new IItemStreamAddErrorNotification(streamAddErrorNotification, false));
  }

  private void SwigDirectorMethodhandleRemoveNotification(IntPtr streamsRemovedNotification) {
    handleRemoveNotification(streamsRemovedNotification == IntPtr.Zero ? null : new IItemStreamsRemovedNotification(streamsRemovedNotification, false));
  }

  private void SwigDirectorMethodhandleRemoveErrorNotification(IntPtr streamRemoveErrorNotification) {
    handleRemoveErrorNotification(streamRemoveErrorNotification == IntPtr.Zero ? null : new IItemStreamRemoveErrorNotification(streamRemoveErrorNotification, false));
  }

  /// <summary>
  /// Bridge for streams-get callbacks, reached through delegate 4.
  /// </summary>
  private void SwigDirectorMethodhandleGetNotification(IntPtr streamsGetNotification) {
    handleGetNotification(streamsGetNotification == IntPtr.Zero ? null : new IItemStreamsGetNotification(streamsGetNotification, false));
  }

  private void SwigDirectorMethodhandleDisplayNameChallenge(IntPtr streamDisplayNameChallengeMessage) {
    handleDisplayNameChallenge(streamDisplayNameChallengeMessage == IntPtr.Zero ? null : new IItemStreamDisplayNameChallengeMessage(streamDisplayNameChallengeMessage, false));
  }

  private void SwigDirectorMethodhandleDisplayNameNotification(IntPtr streamDisplayNameNotification) {
    handleDisplayNameNotification(streamDisplayNameNotification == IntPtr.Zero ? null : new IItemStreamDisplayNameNotification(streamDisplayNameNotification, false));
  }

  private void SwigDirectorMethodhandleDisplayNameErrorNotification(IntPtr streamDisplayNameErrorNotification) {
    handleDisplayNameErrorNotification(streamDisplayNameErrorNotification == IntPtr.Zero ? null : new IItemStreamDisplayNameErrorNotification(streamDisplayNameErrorNotification, false));
  }

  private void SwigDirectorMethodhandleDisplayNameCancelNotification(IntPtr streamDisplayNameCancelNotification) {
    handleDisplayNameCancelNotification(streamDisplayNameCancelNotification == IntPtr.Zero ? null : new IItemStreamDisplayNameCancelNotification(streamDisplayNameCancelNotification, false));
  }

  /// <summary>
  /// Bridge for locations-added callbacks: the pointer is wrapped as
  /// IItemStreamLocationsAddedNotification and handed to the added handler.
  /// </summary>
  private void SwigDirectorMethodhandleLocationsAddedNotification(IntPtr streamLocationsUpdatedNotification) {
    handleLocationsAddedNotification(streamLocationsUpdatedNotification == IntPtr.Zero ? null : new IItemStreamLocationsAddedNotification(streamLocationsUpdatedNotification, false));
  }

  /// <summary>
  /// Bridge for locations-updated callbacks, wrapped as IItemStreamLocationsUpdatedNotification.
  /// </summary>
  private void SwigDirectorMethodhandleLocationsUpdatedNotification(IntPtr streamLocationsAddedNotification) {
    handleLocationsUpdatedNotification(streamLocationsAddedNotification == IntPtr.Zero ? null : new IItemStreamLocationsUpdatedNotification(streamLocationsAddedNotification, false));
  }

  private void SwigDirectorMethodhandleLocationAddErrorNotification(IntPtr streamLocationAddErrorNotification) {
    handleLocationAddErrorNotification(streamLocationAddErrorNotification == IntPtr.Zero ? null : new IItemStreamLocationAddErrorNotification(streamLocationAddErrorNotification, false));
  }

  private void SwigDirectorMethodhandleLocationsRemovedNotification(IntPtr streamLocationsRemovedNotification) {
    handleLocationsRemovedNotification(streamLocationsRemovedNotification == IntPtr.Zero ? null : new IItemStreamLocationsRemovedNotification(streamLocationsRemovedNotification, false));
  }

  private void SwigDirectorMethodhandleLocationRemoveErrorNotification(IntPtr streamLocationRemoveErrorNotification) {
    handleLocationRemoveErrorNotification(streamLocationRemoveErrorNotification == IntPtr.Zero ? null : new IItemStreamLocationRemoveErrorNotification(streamLocationRemoveErrorNotification, false));
  }

  private void SwigDirectorMethodhandleLocationsGetNotification(IntPtr streamLocationsGetNotification) {
    handleLocationsGetNotification(streamLocationsGetNotification == IntPtr.Zero ? null : new IItemStreamLocationsGetNotification(streamLocationsGetNotification, false));
  }

  /// <summary>
  /// Bridges for the location settings and view callbacks follow the same non-owning wrap, each
  /// producing its own ILocation notification type.
  /// </summary>
  private void SwigDirectorMethodhandleLocationSettingsNotification(IntPtr notif) {
    handleLocationSettingsNotification(notif == IntPtr.Zero ? null : new ILocationSettingsNotification(notif, false));
  }

  private void SwigDirectorMethodhandleLocationSelectableViewsNotification(IntPtr notif) {
    handleLocationSelectableViewsNotification(notif == IntPtr.Zero ? null : new ILocationSelectableViewsNotification(notif, false));
  }

  private void SwigDirectorMethodhandleLocationSelectedViewsNotification(IntPtr notif) {
    handleLocationSelectedViewsNotification(notif == IntPtr.Zero ? null : new ILocationSelectedViewsNotification(notif, false));
  }

  private void SwigDirectorMethodhandleLocationSetViewsErrorNotification(IntPtr notif) {
    handleLocationSetViewsErrorNotification(notif == IntPtr.Zero ? null : new ILocationSetViewsErrorNotification(notif, false));
  }

  private void SwigDirectorMethodhandleLocationSetViewsCancelNotification(IntPtr notif) {
    handleLocationSetViewsCancelNotification(notif == IntPtr.Zero ? null : new ILocationSetViewsCancelNotification(notif, false));
  }

  /// <summary>
  /// Bridge for the set-views challenge callback, reached through delegate 20.
  /// </summary>
  private void SwigDirectorMethodhandleLocationSetViewsChallenge(IntPtr challengeMessage) {
    handleLocationSetViewsChallenge(challengeMessage == IntPtr.Zero ? null : new ILocationSetViewsChallengeMessage(challengeMessage, false));
  }

  /// <summary>
  /// Callback signatures that native code invokes. Each one takes only the raw notification pointer
  /// and returns nothing, and its numeric suffix ties it to one handler.
  /// </summary>
  public delegate void SwigDelegateIItemStreamObserver_0(IntPtr streamsAddedNotification);
  public delegate void SwigDelegateIItemStreamObserver_1(IntPtr streamAddErrorNotification);
  public delegate void SwigDelegateIItemStreamObserver_2(IntPtr streamsRemovedNotification);
  public delegate void SwigDelegateIItemStreamObserver_3(IntPtr streamRemoveErrorNotification);
  public delegate void SwigDelegateIItemStreamObserver_4(IntPtr streamsGetNotification);
  public delegate void SwigDelegateIItemStreamObserver_5(IntPtr streamDisplayNameChallengeMessage);
  public delegate void SwigDelegateIItemStreamObserver_6(IntPtr streamDisplayNameNotification);
  public delegate void SwigDelegateIItemStreamObserver_7(IntPtr streamDisplayNameErrorNotification);
  public delegate void SwigDelegateIItemStreamObserver_8(IntPtr streamDisplayNameCancelNotification);
  public delegate void SwigDelegateIItemStreamObserver_9(IntPtr streamLocationsUpdatedNotification);
  public delegate void SwigDelegateIItemStreamObserver_10(IntPtr streamLocationsAddedNotification);
  public delegate void SwigDelegateIItemStreamObserver_11(IntPtr streamLocationAddErrorNotification);
  public delegate void SwigDelegateIItemStreamObserver_12(IntPtr streamLocationsRemovedNotification);
  public delegate void SwigDelegateIItemStreamObserver_13(IntPtr streamLocationRemoveErrorNotification);
  public delegate void SwigDelegateIItemStreamObserver_14(IntPtr streamLocationsGetNotification);
  public delegate void SwigDelegateIItemStreamObserver_15(IntPtr notif);
  public delegate void SwigDelegateIItemStreamObserver_16(IntPtr notif);
  public delegate void SwigDelegateIItemStreamObserver_17(IntPtr notif);
  public delegate void SwigDelegateIItemStreamObserver_18(IntPtr notif);
  public delegate void SwigDelegateIItemStreamObserver_19(IntPtr notif);
  public delegate void SwigDelegateIItemStreamObserver_20(IntPtr challengeMessage);

  /// <summary>
  /// These fields hold the registered callbacks so they are not collected while native code can
  /// still call them; a field is null when its handler is not overridden.
  /// </summary>
  private SwigDelegateIItemStreamObserver_0 swigDelegate0;
  private SwigDelegateIItemStreamObserver_1 swigDelegate1;
  private SwigDelegateIItemStreamObserver_2 swigDelegate2;
  private SwigDelegateIItemStreamObserver_3 swigDelegate3;
  private SwigDelegateIItemStreamObserver_4 swigDelegate4;
  private SwigDelegateIItemStreamObserver_5 swigDelegate5;
  private SwigDelegateIItemStreamObserver_6 swigDelegate6;
  private SwigDelegateIItemStreamObserver_7 swigDelegate7;
  private SwigDelegateIItemStreamObserver_8 swigDelegate8;
  private SwigDelegateIItemStreamObserver_9 swigDelegate9;
  private SwigDelegateIItemStreamObserver_10 swigDelegate10;
  private SwigDelegateIItemStreamObserver_11 swigDelegate11;
  private SwigDelegateIItemStreamObserver_12 swigDelegate12;
  private SwigDelegateIItemStreamObserver_13 swigDelegate13;
  private SwigDelegateIItemStreamObserver_14 swigDelegate14;
  private SwigDelegateIItemStreamObserver_15 swigDelegate15;
  private SwigDelegateIItemStreamObserver_16 swigDelegate16;
  private SwigDelegateIItemStreamObserver_17 swigDelegate17;
  private SwigDelegateIItemStreamObserver_18 swigDelegate18;
  private SwigDelegateIItemStreamObserver_19 swigDelegate19;
  private SwigDelegateIItemStreamObserver_20 swigDelegate20;

  /// <summary>
  /// These static parameter-type lists are used for the override lookup, with index n matching
  /// delegate n and its handler's single parameter type.
  /// </summary>
  static Type[] swigMethodTypes0 = new Type[] { typeof(IItemStreamsAddedNotification) };
  static Type[] swigMethodTypes1 = new Type[] { typeof(IItemStreamAddErrorNotification) };
  static Type[] swigMethodTypes2 = new Type[] { typeof(IItemStreamsRemovedNotification) };
  static Type[] swigMethodTypes3 = new Type[] { typeof(IItemStreamRemoveErrorNotification) };
  static Type[] swigMethodTypes4 = new Type[] { typeof(IItemStreamsGetNotification) };
  static Type[] swigMethodTypes5 = new Type[] { typeof(IItemStreamDisplayNameChallengeMessage) };
  static Type[] swigMethodTypes6 = new Type[] { typeof(IItemStreamDisplayNameNotification) };
  static Type[] swigMethodTypes7 = new Type[] { typeof(IItemStreamDisplayNameErrorNotification) };
  static Type[] swigMethodTypes8 = new Type[] { typeof(IItemStreamDisplayNameCancelNotification) };
  static Type[] swigMethodTypes9 = new Type[] { typeof(IItemStreamLocationsAddedNotification) };
  static Type[] swigMethodTypes10 = new Type[] { typeof(IItemStreamLocationsUpdatedNotification) };
  static Type[] swigMethodTypes11 = new Type[] { typeof(IItemStreamLocationAddErrorNotification) };
  static Type[] swigMethodTypes12 = new Type[] { typeof(IItemStreamLocationsRemovedNotification) };
  static Type[] swigMethodTypes13 = new Type[] { typeof(IItemStreamLocationRemoveErrorNotification) };
  static Type[] swigMethodTypes14 = new Type[] { typeof(IItemStreamLocationsGetNotification) };
  static Type[] swigMethodTypes15 = new Type[] { typeof(ILocationSettingsNotification) };
  static Type[] swigMethodTypes16 = new Type[] { typeof(ILocationSelectableViewsNotification) };
  static Type[] swigMethodTypes17 = new Type[] { typeof(ILocationSelectedViewsNotification) };
  static Type[] swigMethodTypes18 = new Type[] { typeof(ILocationSetViewsErrorNotification) };
  static Type[] swigMethodTypes19 = new Type[] { typeof(ILocationSetViewsCancelNotification) };
  static Type[] swigMethodTypes20 = new Type[] { typeof(ILocationSetViewsChallengeMessage) };
}

}
