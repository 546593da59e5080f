/*
 * Wraps a native item-observer object so that managed code can call its handlers and also receive
 * its callbacks. Each instance keeps the native address in swigCPtr. When swigCMemOwn is set, it
 * deletes that object once, through Dispose or the finalizer. The public constructor creates the
 * native object, then uses reflection to find which of the 37 handle methods the runtime subclass
 * overrides. It builds a delegate for each override it finds and hands all 37 delegate slots to
 * native code in one connect call. When native code invokes a connected delegate, a private bridge
 * method wraps the raw notification pointer and calls the virtual handler, which reaches the
 * subclass override.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Derive from this class and override any handle methods to receive those callbacks. Only
/// overrides found while the public constructor runs get a callback route. A wrapper built through
/// the internal constructor connects nothing; calling its handlers only forwards to the native
/// ones.
/// </summary>
public class IItemObserver : IDisposable {
  /// <summary>
  /// Native object address paired with this wrapper. HandleRef keeps the wrapper reachable until a
  /// platform-invoke call that receives it returns, so the finalizer cannot delete the native
  /// object in the middle of such a call. It is reset to a zero handle on disposal.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. The public constructor passes true.
  /// Bridge methods pass false for every notification wrapper, so those wrappers never delete what
  /// native code handed in. It is protected, so derived classes can read or change ownership.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer without creating a native object and without connecting
  /// callbacks. cMemoryOwn alone decides whether Dispose later deletes the pointer.
  /// </summary>
  internal IItemObserver(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // The wrapper itself is the HandleRef owner object, which is what ties its lifetime to native
    // calls made with this handle.
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns the handle to pass into native calls. A null wrapper maps to a zero handle, so native
  /// code receives a null pointer and no exception is thrown here. The stored handle is returned as
  /// is, so after Dispose it is also zero.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(IItemObserver obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization. It releases
  /// the native object if this wrapper still owns it.
  /// </summary>
  ~IItemObserver() {
    Dispose(false);
  }

  /// <summary>
  /// Releases the native object now rather than at some later collection. It then suppresses the
  /// finalizer, which would otherwise repeat the check only to find a zero handle.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The explicit path and the finalizer path run the same steps. The lock serializes concurrent
  /// calls, and the zero-handle check turns every call after the first into a no-op. Ownership is
  /// cleared before the native delete. If the delete throws, a later call therefore still skips
  /// deleting the same address again.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemObserver(swigCPtr);
        }
        // The handle is cleared even for pointers this wrapper never owned. Handler calls made
        // after disposal then pass a zero pointer to native code instead of the old address.
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// All 37 delegate types, numbered 0 to 36, share this shape: native code passes only the raw
  /// notification pointer. Delegate type n lines up with field swigDelegate n, array
  /// swigMethodTypes n, the n-th name check in SwigDirectorConnect, and the n-th argument of the
  /// connect call.
  /// </summary>
  public delegate void SwigDelegateIItemObserver_0(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_1(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_2(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_3(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_4(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_5(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_6(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_7(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_8(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_9(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_10(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_11(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_12(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_13(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_14(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_15(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_16(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_17(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_18(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_19(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_20(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_21(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_22(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_23(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_24(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_25(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_26(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_27(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_28(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_29(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_30(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_31(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_32(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_33(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_34(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_35(IntPtr notification);
  public delegate void SwigDelegateIItemObserver_36(IntPtr notification);

  /// <summary>
  /// Delegates handed to native code by SwigDirectorConnect. They are kept in instance fields so
  /// they stay reachable as long as this wrapper does. A delegate collected while native code still
  /// held its function pointer would make the next callback fail. A slot stays null when the
  /// runtime type does not override the matching handler.
  /// </summary>
  private SwigDelegateIItemObserver_0 swigDelegate0;
  private SwigDelegateIItemObserver_1 swigDelegate1;
  private SwigDelegateIItemObserver_2 swigDelegate2;
  private SwigDelegateIItemObserver_3 swigDelegate3;
  private SwigDelegateIItemObserver_4 swigDelegate4;
  private SwigDelegateIItemObserver_5 swigDelegate5;
  private SwigDelegateIItemObserver_6 swigDelegate6;
  private SwigDelegateIItemObserver_7 swigDelegate7;
  private SwigDelegateIItemObserver_8 swigDelegate8;
  private SwigDelegateIItemObserver_9 swigDelegate9;
  private SwigDelegateIItemObserver_10 swigDelegate10;
  private SwigDelegateIItemObserver_11 swigDelegate11;
  private SwigDelegateIItemObserver_12 swigDelegate12;
  private SwigDelegateIItemObserver_13 swigDelegate13;
  private SwigDelegateIItemObserver_14 swigDelegate14;
  private SwigDelegateIItemObserver_15 swigDelegate15;
  private SwigDelegateIItemObserver_16 swigDelegate16;
  private SwigDelegateIItemObserver_17 swigDelegate17;
  private SwigDelegateIItemObserver_18 swigDelegate18;
  private SwigDelegateIItemObserver_19 swigDelegate19;
  private SwigDelegateIItemObserver_20 swigDelegate20;
  private SwigDelegateIItemObserver_21 swigDelegate21;
  private SwigDelegateIItemObserver_22 swigDelegate22;
  private SwigDelegateIItemObserver_23 swigDelegate23;
  private SwigDelegateIItemObserver_24 swigDelegate24;
  private SwigDelegateIItemObserver_25 swigDelegate25;
  private SwigDelegateIItemObserver_26 swigDelegate26;
  private SwigDelegateIItemObserver_27 swigDelegate27;
  private SwigDelegateIItemObserver_28 swigDelegate28;
  private SwigDelegateIItemObserver_29 swigDelegate29;
  private SwigDelegateIItemObserver_30 swigDelegate30;
  private SwigDelegateIItemObserver_31 swigDelegate31;
  private SwigDelegateIItemObserver_32 swigDelegate32;
  private SwigDelegateIItemObserver_33 swigDelegate33;
  private SwigDelegateIItemObserver_34 swigDelegate34;
  private SwigDelegateIItemObserver_35 swigDelegate35;
  private SwigDelegateIItemObserver_36 swigDelegate36;

  /// <summary>
  /// Every handle method behaves the same way in this base class. It forwards to the native handler
  /// for this object, passing the notification's native pointer, or a zero pointer when
  /// notification is null. This one is index 0: overriding it causes swigDelegate0 to be created
  /// and connected.
  /// </summary>
  public virtual void handleAddNotification(IItemsAddedNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleAddNotification(swigCPtr, IItemsAddedNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 1, paired with swigMethodTypes1 and the bridge
  /// SwigDirectorMethodhandlePrepareAddItemsToCancelNotification.
  /// </summary>
  public virtual void handlePrepareAddItemsToCancelNotification(IItemsPrepareAddItemsToCancelNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handlePrepareAddItemsToCancelNotification(swigCPtr, IItemsPrepareAddItemsToCancelNotification.getCPtr(notification));
  }

  public virtual void handlePrepareAddItemsToErrorNotification(IItemsPrepareAddItemsToErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handlePrepareAddItemsToErrorNotification(swigCPtr, IItemsPrepareAddItemsToErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 3. The parameter type here must stay identical to swigMethodTypes3. Otherwise the
  /// reflection lookup finds no method, and reading DeclaringType on the missing result throws
  /// during construction.
  /// </summary>
  public virtual void handleAddErrorNotification(IItemsAddErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleAddErrorNotification(swigCPtr, IItemsAddErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 4. Challenge messages use the same forwarding shape as the notifications: this object's
  /// handle first, then the message's handle.
  /// </summary>
  public virtual void handleNamingConflictChallenge(IItemNamingConflictChallengeMessage notification) {
    ZenvoLinPINVOKE.IItemObserver_handleNamingConflictChallenge(swigCPtr, IItemNamingConflictChallengeMessage.getCPtr(notification));
  }

  public virtual void handleSyncConflictsChallenge(ISyncConflictsChallengeMessage notification) {
    ZenvoLinPINVOKE.IItemObserver_handleSyncConflictsChallenge(swigCPtr, ISyncConflictsChallengeMessage.getCPtr(notification));
  }

  /// <summary>
  /// Index 6. Renaming this method also needs the string "handleRenameChallenge" in
  /// SwigDirectorConnect changed, because the override check looks it up by name.
  /// </summary>
  public virtual void handleRenameChallenge(IItemRenameChallengeMessage notification) {
    ZenvoLinPINVOKE.IItemObserver_handleRenameChallenge(swigCPtr, IItemRenameChallengeMessage.getCPtr(notification));
  }

  public virtual void handleRenameErrorNotification(IItemRenameErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleRenameErrorNotification(swigCPtr, IItemRenameErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 8, the removal counterpart of handleAddNotification at index 0.
  /// </summary>
  public virtual void handleRemoveNotification(IItemsRemovedNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleRemoveNotification(swigCPtr, IItemsRemovedNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 9. Handlers from here to index 17 cover item lookups and their error and cancel
  /// outcomes, each with its own notification type.
  /// </summary>
  public virtual void handleGetItemsNotification(IItemsGetItemsNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetItemsNotification(swigCPtr, IItemsGetItemsNotification.getCPtr(notification));
  }

  public virtual void handleGetItemFromStringNotification(IItemsGetItemFromStringNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetItemFromStringNotification(swigCPtr, IItemsGetItemFromStringNotification.getCPtr(notification));
  }

  public virtual void handleGetChildrenNotification(IItemsGetChildrenNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetChildrenNotification(swigCPtr, IItemsGetChildrenNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 12. This is a different method from handleGetChildrenNotification at index 11. An
  /// override of one does not connect the other.
  /// </summary>
  public virtual void handleGetChildrenByPageNotification(IItemsGetChildrenByPageNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetChildrenByPageNotification(swigCPtr, IItemsGetChildrenByPageNotification.getCPtr(notification));
  }

  public virtual void handleGetParentNotification(IItemsGetParentNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetParentNotification(swigCPtr, IItemsGetParentNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 14, the error outcome for child lookups. Cancellation arrives separately at index 16.
  /// </summary>
  public virtual void handleGetChildrenErrorNotification(IItemsGetChildrenErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetChildrenErrorNotification(swigCPtr, IItemsGetChildrenErrorNotification.getCPtr(notification));
  }

  public virtual void handleGetItemFromStringErrorNotification(IItemsGetItemFromStringErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetItemFromStringErrorNotification(swigCPtr, IItemsGetItemFromStringErrorNotification.getCPtr(notification));
  }

  public virtual void handleGetChildrenCancelNotification(IItemsGetChildrenCancelNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetChildrenCancelNotification(swigCPtr, IItemsGetChildrenCancelNotification.getCPtr(notification));
  }

  public virtual void handleGetParentErrorNotification(IItemsGetParentErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleGetParentErrorNotification(swigCPtr, IItemsGetParentErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 18. Metadata handlers run from 18 to 24, mixing a challenge message, completion, error
  /// and cancel notifications.
  /// </summary>
  public virtual void handleMetaDataNotification(IItemMetaDataNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleMetaDataNotification(swigCPtr, IItemMetaDataNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 19. Its parameter is a challenge message type rather than a notification type, and
  /// swigMethodTypes19 must name the same type.
  /// </summary>
  public virtual void handleItemsMetaDataChallenge(IItemsMetaDataChallengeMessage notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsMetaDataChallenge(swigCPtr, IItemsMetaDataChallengeMessage.getCPtr(notification));
  }

  public virtual void handleItemsMetaDataErrorNotification(IItemsMetaDataErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsMetaDataErrorNotification(swigCPtr, IItemsMetaDataErrorNotification.getCPtr(notification));
  }

  public virtual void handleItemsPrepareMetaDataCompleteNotification(IItemsPrepareMetaDataCompleteNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsPrepareMetaDataCompleteNotification(swigCPtr, IItemsPrepareMetaDataCompleteNotification.getCPtr(notification));
  }

  public virtual void handleItemsPrepareMetaDataErrorNotification(IItemsPrepareMetaDataErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsPrepareMetaDataErrorNotification(swigCPtr, IItemsPrepareMetaDataErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 23. The cancel path for metadata has its own method, and native code reaches an override
  /// only if that override exists when the constructor runs.
  /// </summary>
  public virtual void handleItemsMetaDataCancelNotification(IItemsMetaDataCancelNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsMetaDataCancelNotification(swigCPtr, IItemsMetaDataCancelNotification.getCPtr(notification));
  }

  public virtual void handleItemsPrepareMetaDataCancelNotification(IItemsPrepareMetaDataCancelNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsPrepareMetaDataCancelNotification(swigCPtr, IItemsPrepareMetaDataCancelNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 25. Open-related handlers occupy indices 25 to 30. The Prepare variants are separate
  /// methods with their own notification types.
  /// </summary>
  public virtual void handleOpenNotification(IItemOpenNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleOpenNotification(swigCPtr, IItemOpenNotification.getCPtr(notification));
  }

  public virtual void handleOpenErrorNotification(IItemOpenErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleOpenErrorNotification(swigCPtr, IItemOpenErrorNotification.getCPtr(notification));
  }

  public virtual void handleOpenCancelNotification(IItemOpenCancelNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleOpenCancelNotification(swigCPtr, IItemOpenCancelNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 28. Although the name is close to handleOpenNotification at 25, overriding one does not
  /// connect the other.
  /// </summary>
  public virtual void handlePrepareOpenCompleteNotification(IItemPrepareOpenCompleteNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handlePrepareOpenCompleteNotification(swigCPtr, IItemPrepareOpenCompleteNotification.getCPtr(notification));
  }

  public virtual void handlePrepareOpenErrorNotification(IItemPrepareOpenErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handlePrepareOpenErrorNotification(swigCPtr, IItemPrepareOpenErrorNotification.getCPtr(notification));
  }

  public virtual void handlePrepareOpenCancelNotification(IItemPrepareOpenCancelNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handlePrepareOpenCancelNotification(swigCPtr, IItemPrepareOpenCancelNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 31, update notifications. It is paired with swigDelegate31 and
  /// SwigDirectorMethodhandleUpdateNotification.
  /// </summary>
  public virtual void handleUpdateNotification(IItemsUpdatedNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleUpdateNotification(swigCPtr, IItemsUpdatedNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 32. The override check uses swigMethodTypes32 to pick this exact overload by parameter
  /// type.
  /// </summary>
  public virtual void handleSyncErrorNotification(IItemSyncErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleSyncErrorNotification(swigCPtr, IItemSyncErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 33. View-related handlers run from 33 to 36.
  /// </summary>
  public virtual void handleViewsNotification(IItemViewsNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleViewsNotification(swigCPtr, IItemViewsNotification.getCPtr(notification));
  }

  public virtual void handleItemsPrepareViewsCompleteNotification(IItemsPrepareViewsCompleteNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsPrepareViewsCompleteNotification(swigCPtr, IItemsPrepareViewsCompleteNotification.getCPtr(notification));
  }

  public virtual void handleItemsPrepareViewsErrorNotification(IItemsPrepareViewsErrorNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsPrepareViewsErrorNotification(swigCPtr, IItemsPrepareViewsErrorNotification.getCPtr(notification));
  }

  /// <summary>
  /// Index 36, the last slot. Its delegate is the final argument of the connect call.
  /// </summary>
  public virtual void handleItemsPrepareViewsCancelNotification(IItemsPrepareViewsCancelNotification notification) {
    ZenvoLinPINVOKE.IItemObserver_handleItemsPrepareViewsCancelNotification(swigCPtr, IItemsPrepareViewsCancelNotification.getCPtr(notification));
  }

  /// <summary>
  /// Creates a new native observer owned by this wrapper, then connects callbacks. The chained
  /// constructor runs first, so swigCPtr is already set when SwigDirectorConnect passes it to
  /// native code. GetType at that point already reports the most-derived type, even though derived
  /// constructor bodies have not run yet.
  /// </summary>
  public IItemObserver() : this(ZenvoLinPINVOKE.new_IItemObserver(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Decides, handler by handler, whether native callbacks should reach managed code. For example,
  /// a subclass that overrides only handleOpenNotification yields true at index 25 and false at the
  /// other 36. Only swigDelegate25 is created, and the connect call receives one live delegate and
  /// 36 nulls.
  /// </summary>
  private void SwigDirectorConnect() {
    // Each string must equal the handler name exactly. The lookup is by name plus the parameter
    // types in the matching swigMethodTypes array.
    bool swigDerivedClassHasMethod0 = SwigDerivedClassHasMethod("handleAddNotification", swigMethodTypes0);
    bool swigDerivedClassHasMethod1 = SwigDerivedClassHasMethod("handlePrepareAddItemsToCancelNotification", swigMethodTypes1);
    bool swigDerivedClassHasMethod2 = SwigDerivedClassHasMethod("handlePrepareAddItemsToErrorNotification", swigMethodTypes2);
    bool swigDerivedClassHasMethod3 = SwigDerivedClassHasMethod("handleAddErrorNotification", swigMethodTypes3);
    bool swigDerivedClassHasMethod4 = SwigDerivedClassHasMethod("handleNamingConflictChallenge", swigMethodTypes4);
    bool swigDerivedClassHasMethod5 = SwigDerivedClassHasMethod("handleSyncConflictsChallenge", swigMethodTypes5);
    bool swigDerivedClassHasMethod6 = SwigDerivedClassHasMethod("handleRenameChallenge", swigMethodTypes6);
    bool swigDerivedClassHasMethod7 = SwigDerivedClassHasMethod("handleRenameErrorNotification", swigMethodTypes7);
    bool swigDerivedClassHasMethod8 = SwigDerivedClassHasMethod("handleRemoveNotification", swigMethodTypes8);
    bool swigDerivedClassHasMethod9 = SwigDerivedClassHasMethod("handleGetItemsNotification", swigMethodTypes9);
    bool swigDerivedClassHasMethod10 = SwigDerivedClassHasMethod("handleGetItemFromStringNotification", swigMethodTypes10);
    bool swigDerivedClassHasMethod11 = SwigDerivedClassHasMethod("handleGetChildrenNotification", swigMethodTypes11);
    bool swigDerivedClassHasMethod12 = SwigDerivedClassHasMethod("handleGetChildrenByPageNotification", swigMethodTypes12);
    bool swigDerivedClassHasMethod13 = SwigDerivedClassHasMethod("handleGetParentNotification", swigMethodTypes13);
    bool swigDerivedClassHasMethod14 = SwigDerivedClassHasMethod("handleGetChildrenErrorNotification", swigMethodTypes14);
    bool swigDerivedClassHasMethod15 = SwigDerivedClassHasMethod("handleGetItemFromStringErrorNotification", swigMethodTypes15);
    bool swigDerivedClassHasMethod16 = SwigDerivedClassHasMethod("handleGetChildrenCancelNotification", swigMethodTypes16);
    bool swigDerivedClassHasMethod17 = SwigDerivedClassHasMethod("handleGetParentErrorNotification", swigMethodTypes17);
    bool swigDerivedClassHasMethod18 = SwigDerivedClassHasMethod("handleMetaDataNotification", swigMethodTypes18);
    bool swigDerivedClassHasMethod19 = SwigDerivedClassHasMethod("handleItemsMetaDataChallenge", swigMethodTypes19);
    bool swigDerivedClassHasMethod20 = SwigDerivedClassHasMethod("handleItemsMetaDataErrorNotification", swigMethodTypes20);
    bool swigDerivedClassHasMethod21 = SwigDerivedClassHasMethod("handleItemsPrepareMetaDataCompleteNotification", swigMethodTypes21);
    bool swigDerivedClassHasMethod22 = SwigDerivedClassHasMethod("handleItemsPrepareMetaDataErrorNotification", swigMethodTypes22);
    bool swigDerivedClassHasMethod23 = SwigDerivedClassHasMethod("handleItemsMetaDataCancelNotification", swigMethodTypes23);
    bool swigDerivedClassHasMethod24 = SwigDerivedClassHasMethod("handleItemsPrepareMetaDataCancelNotification", swigMethodTypes24);
    bool swigDerivedClassHasMethod25 = SwigDerivedClassHasMethod("handleOpenNotification", swigMethodTypes25);
    bool swigDerivedClassHasMethod26 = SwigDerivedClassHasMethod("handleOpenErrorNotification", swigMethodTypes26);
    bool swigDerivedClassHasMethod27 = SwigDerivedClassHasMethod("handleOpenCancelNotification", swigMethodTypes27);
    bool swigDerivedClassHasMethod28 = SwigDerivedClassHasMethod("handlePrepareOpenCompleteNotification", swigMethodTypes28);
    bool swigDerivedClassHasMethod29 = SwigDerivedClassHasMethod("handlePrepareOpenErrorNotification", swigMethodTypes29);
    bool swigDerivedClassHasMethod30 = SwigDerivedClassHasMethod("handlePrepareOpenCancelNotification", swigMethodTypes30);
    bool swigDerivedClassHasMethod31 = SwigDerivedClassHasMethod("handleUpdateNotification", swigMethodTypes31);
    bool swigDerivedClassHasMethod32 = SwigDerivedClassHasMethod("handleSyncErrorNotification", swigMethodTypes32);
    bool swigDerivedClassHasMethod33 = SwigDerivedClassHasMethod("handleViewsNotification", swigMethodTypes33);
    bool swigDerivedClassHasMethod34 = SwigDerivedClassHasMethod("handleItemsPrepareViewsCompleteNotification", swigMethodTypes34);
    bool swigDerivedClassHasMethod35 = SwigDerivedClassHasMethod("handleItemsPrepareViewsErrorNotification", swigMethodTypes35);
    bool swigDerivedClassHasMethod36 = SwigDerivedClassHasMethod("handleItemsPrepareViewsCancelNotification", swigMethodTypes36);
    // Delegates are created only after all checks have run. Each one binds to this instance's
    // private bridge method rather than to the virtual handler, so the raw pointer can be wrapped
    // before the handler sees it.
    if (swigDerivedClassHasMethod0) swigDelegate0 = new SwigDelegateIItemObserver_0(SwigDirectorMethodhandleAddNotification);
    if (swigDerivedClassHasMethod1) swigDelegate1 = new SwigDelegateIItemObserver_1(SwigDirectorMethodhandlePrepareAddItemsToCancelNotification);
    if (swigDerivedClassHasMethod2) swigDelegate2 = new SwigDelegateIItemObserver_2(SwigDirectorMethodhandlePrepareAddItemsToErrorNotification);
    if (swigDerivedClassHasMethod3) swigDelegate3 = new SwigDelegateIItemObserver_3(SwigDirectorMethodhandleAddErrorNotification);
    if (swigDerivedClassHasMethod4) swigDelegate4 = new SwigDelegateIItemObserver_4(SwigDirectorMethodhandleNamingConflictChallenge);
    if (swigDerivedClassHasMethod5) swigDelegate5 = new SwigDelegateIItemObserver_5(SwigDirectorMethodhandleSyncConflictsChallenge);
    if (swigDerivedClassHasMethod6) swigDelegate6 = new SwigDelegateIItemObserver_6(SwigDirectorMethodhandleRenameChallenge);
    if (swigDerivedClassHasMethod7) swigDelegate7 = new SwigDelegateIItemObserver_7(SwigDirectorMethodhandleRenameErrorNotification);
    if (swigDerivedClassHasMethod8) swigDelegate8 = new SwigDelegateIItemObserver_8(SwigDirectorMethodhandleRemoveNotification);
    if (swigDerivedClassHasMethod9) swigDelegate9 = new SwigDelegateIItemObserver_9(SwigDirectorMethodhandleGetItemsNotification);
    if (swigDerivedClassHasMethod10) swigDelegate10 = new SwigDelegateIItemObserver_10(SwigDirectorMethodhandleGetItemFromStringNotification);
    if (swigDerivedClassHasMethod11) swigDelegate11 = new SwigDelegateIItemObserver_11(SwigDirectorMethodhandleGetChildrenNotification);
    if (swigDerivedClassHasMethod12) swigDelegate12 = new SwigDelegateIItemObserver_12(SwigDirectorMethodhandleGetChildrenByPageNotification);
    if (swigDerivedClassHasMethod13) swigDelegate13 = new SwigDelegateIItemObserver_13(SwigDirectorMethodhandleGetParentNotification);
    if (swigDerivedClassHasMethod14) swigDelegate14 = new SwigDelegateIItemObserver_14(SwigDirectorMethodhandleGetChildrenErrorNotification);
    if (swigDerivedClassHasMethod15) swigDelegate15 = new SwigDelegateIItemObserver_15(SwigDirectorMethodhandleGetItemFromStringErrorNotification);
    if (swigDerivedClassHasMethod16) swigDelegate16 = new SwigDelegateIItemObserver_16(SwigDirectorMethodhandleGetChildrenCancelNotification);
    if (swigDerivedClassHasMethod17) swigDelegate17 = new SwigDelegateIItemObserver_17(SwigDirectorMethodhandleGetParentErrorNotification);
    if (swigDerivedClassHasMethod18) swigDelegate18 = new SwigDelegateIItemObserver_18(SwigDirectorMethodhandleMetaDataNotification);
    if (swigDerivedClassHasMethod19) swigDelegate19 = new SwigDelegateIItemObserver_19(SwigDirectorMethodhandleItemsMetaDataChallenge);
    if (swigDerivedClassHasMethod20) swigDelegate20 = new SwigDelegateIItemObserver_20(SwigDirectorMethodhandleItemsMetaDataErrorNotification);
    if (swigDerivedClassHasMethod21) swigDelegate21 = new SwigDelegateIItemObserver_21(SwigDirectorMethodhandleItemsPrepareMetaDataCompleteNotification);
    if (swigDerivedClassHasMethod22) swigDelegate22 = new SwigDelegateIItemObserver_22(SwigDirectorMethodhandleItemsPrepareMetaDataErrorNotification);
    if (swigDerivedClassHasMethod23) swigDelegate23 = new SwigDelegateIItemObserver_23(SwigDirectorMethodhandleItemsMetaDataCancelNotification);
    if (swigDerivedClassHasMethod24) swigDelegate24 = new SwigDelegateIItemObserver_24(SwigDirectorMethodhandleItemsPrepareMetaDataCancelNotification);
    if (swigDerivedClassHasMethod25) swigDelegate25 = new SwigDelegateIItemObserver_25(SwigDirectorMethodhandleOpenNotification);
    if (swigDerivedClassHasMethod26) swigDelegate26 = new SwigDelegateIItemObserver_26(SwigDirectorMethodhandleOpenErrorNotification);
    if (swigDerivedClassHasMethod27) swigDelegate27 = new SwigDelegateIItemObserver_27(SwigDirectorMethodhandleOpenCancelNotification);
    if (swigDerivedClassHasMethod28) swigDelegate28 = new SwigDelegateIItemObserver_28(SwigDirectorMethodhandlePrepareOpenCompleteNotification);
    if (swigDerivedClassHasMethod29) swigDelegate29 = new SwigDelegateIItemObserver_29(SwigDirectorMethodhandlePrepareOpenErrorNotification);
    if (swigDerivedClassHasMethod30) swigDelegate30 = new SwigDelegateIItemObserver_30(SwigDirectorMethodhandlePrepareOpenCancelNotification);
    if (swigDerivedClassHasMethod31) swigDelegate31 = new SwigDelegateIItemObserver_31(SwigDirectorMethodhandleUpdateNotification);
    if (swigDerivedClassHasMethod32) swigDelegate32 = new SwigDelegateIItemObserver_32(SwigDirectorMethodhandleSyncErrorNotification);
    if (swigDerivedClassHasMethod33) swigDelegate33 = new SwigDelegateIItemObserver_33(SwigDirectorMethodhandleViewsNotification);
    if (swigDerivedClassHasMethod34) swigDelegate34 = new SwigDelegateIItemObserver_34(SwigDirectorMethodhandleItemsPrepareViewsCompleteNotification);
    if (swigDerivedClassHasMethod35) swigDelegate35 = new SwigDelegateIItemObserver_35(SwigDirectorMethodhandleItemsPrepareViewsErrorNotification);
    if (swigDerivedClassHasMethod36) swigDelegate36 = new SwigDelegateIItemObserver_36(SwigDirectorMethodhandleItemsPrepareViewsCancelNotification);
    // Argument order must follow indices 0 to 36. Swapping two arguments would route one kind of
    // notification to the bridge of another. This call is made once per wrapper, from the public
    // constructor only.
    ZenvoLinPINVOKE.IItemObserver_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15, swigDelegate16, swigDelegate17, swigDelegate18, swigDelegate19, swigDelegate20, swigDelegate21, swigDelegate22, swigDelegate23, swigDelegate24, swigDelegate25, swigDelegate26, swigDelegate27, swigDelegate28, swigDelegate29, swigDelegate30, swigDelegate31, swigDelegate32, swigDelegate33, swigDelegate34, swigDelegate35, swigDelegate36);
  }

  /// <summary>
  /// Looks up methodName with exactly methodTypes on the runtime type, including non-public
  /// instance methods. For an override, GetMethod returns the most-derived declaration, whose
  /// DeclaringType is the subclass. For a plain IItemObserver it returns the base declaration, and
  /// IsSubclassOf gives false because a type is not its own subclass. An override declared in an
  /// intermediate class also counts, since that class derives from IItemObserver.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IItemObserver));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Bridge for index 0, called by native code through swigDelegate0. A zero pointer becomes null.
  /// Otherwise the notification is wrapped with ownership false, so disposing or finalizing that
  /// wrapper leaves the native notification in place. The virtual call then dispatches to the
  /// override whose presence caused this delegate to be created.
  /// </summary>
  private void SwigDirectorMethodhandleAddNotification(IntPtr notification) {
    handleAddNotification((notification == IntPtr.Zero) ? null : new IItemsAddedNotification(notification, false));
  }

  /// <summary>
  /// A fresh wrapper is built on each callback. Two callbacks with the same pointer therefore give
  /// two distinct managed objects, and reference equality between them is false.
  /// </summary>
  private void SwigDirectorMethodhandlePrepareAddItemsToCancelNotification(IntPtr notification) {
    handlePrepareAddItemsToCancelNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareAddItemsToCancelNotification(notification, false));
  }

  private void SwigDirectorMethodhandlePrepareAddItemsToErrorNotification(IntPtr notification) {
    handlePrepareAddItemsToErrorNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareAddItemsToErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleAddErrorNotification(IntPtr notification) {
    handleAddErrorNotification((notification == IntPtr.Zero) ? null : new IItemsAddErrorNotification(notification, false));
  }

  /// <summary>
  /// Challenge messages take the same path as notifications: null for a zero pointer, otherwise a
  /// non-owning wrapper.
  /// </summary>
  private void SwigDirectorMethodhandleNamingConflictChallenge(IntPtr notification) {
    handleNamingConflictChallenge((notification == IntPtr.Zero) ? null : new IItemNamingConflictChallengeMessage(notification, false));
  }

  private void SwigDirectorMethodhandleSyncConflictsChallenge(IntPtr notification) {
    handleSyncConflictsChallenge((notification == IntPtr.Zero) ? null : new ISyncConflictsChallengeMessage(notification, false));
  }

  private void SwigDirectorMethodhandleRenameChallenge(IntPtr notification) {
    handleRenameChallenge((notification == IntPtr.Zero) ? null : new IItemRenameChallengeMessage(notification, false));
  }

  private void SwigDirectorMethodhandleRenameErrorNotification(IntPtr notification) {
    handleRenameErrorNotification((notification == IntPtr.Zero) ? null : new IItemRenameErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleRemoveNotification(IntPtr notification) {
    handleRemoveNotification((notification == IntPtr.Zero) ? null : new IItemsRemovedNotification(notification, false));
  }

  /// <summary>
  /// Reached only through swigDelegate9, which exists only when handleGetItemsNotification is
  /// overridden. Without the override this method is never called from native code.
  /// </summary>
  private void SwigDirectorMethodhandleGetItemsNotification(IntPtr notification) {
    handleGetItemsNotification((notification == IntPtr.Zero) ? null : new IItemsGetItemsNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetItemFromStringNotification(IntPtr notification) {
    handleGetItemFromStringNotification((notification == IntPtr.Zero) ? null : new IItemsGetItemFromStringNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetChildrenNotification(IntPtr notification) {
    handleGetChildrenNotification((notification == IntPtr.Zero) ? null : new IItemsGetChildrenNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetChildrenByPageNotification(IntPtr notification) {
    handleGetChildrenByPageNotification((notification == IntPtr.Zero) ? null : new IItemsGetChildrenByPageNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetParentNotification(IntPtr notification) {
    handleGetParentNotification((notification == IntPtr.Zero) ? null : new IItemsGetParentNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetChildrenErrorNotification(IntPtr notification) {
    handleGetChildrenErrorNotification((notification == IntPtr.Zero) ? null : new IItemsGetChildrenErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetItemFromStringErrorNotification(IntPtr notification) {
    handleGetItemFromStringErrorNotification((notification == IntPtr.Zero) ? null : new IItemsGetItemFromStringErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetChildrenCancelNotification(IntPtr notification) {
    handleGetChildrenCancelNotification((notification == IntPtr.Zero) ? null : new IItemsGetChildrenCancelNotification(notification, false));
  }

  private void SwigDirectorMethodhandleGetParentErrorNotification(IntPtr notification) {
    handleGetParentErrorNotification((notification == IntPtr.Zero) ? null : new IItemsGetParentErrorNotification(notification, false));
  }

  /// <summary>
  /// Index 18 bridge. The wrapper type must match the handler's parameter type, or this line stops
  /// compiling.
  /// </summary>
  private void SwigDirectorMethodhandleMetaDataNotification(IntPtr notification) {
    handleMetaDataNotification((notification == IntPtr.Zero) ? null : new IItemMetaDataNotification(notification, false));
  }

  private void SwigDirectorMethodhandleItemsMetaDataChallenge(IntPtr notification) {
    handleItemsMetaDataChallenge((notification == IntPtr.Zero) ? null : new IItemsMetaDataChallengeMessage(notification, false));
  }

  private void SwigDirectorMethodhandleItemsMetaDataErrorNotification(IntPtr notification) {
    handleItemsMetaDataErrorNotification((notification == IntPtr.Zero) ? null : new IItemsMetaDataErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleItemsPrepareMetaDataCompleteNotification(IntPtr notification) {
    handleItemsPrepareMetaDataCompleteNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareMetaDataCompleteNotification(notification, false));
  }

  private void SwigDirectorMethodhandleItemsPrepareMetaDataErrorNotification(IntPtr notification) {
    handleItemsPrepareMetaDataErrorNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareMetaDataErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleItemsMetaDataCancelNotification(IntPtr notification) {
    handleItemsMetaDataCancelNotification((notification == IntPtr.Zero) ? null : new IItemsMetaDataCancelNotification(notification, false));
  }

  private void SwigDirectorMethodhandleItemsPrepareMetaDataCancelNotification(IntPtr notification) {
    handleItemsPrepareMetaDataCancelNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareMetaDataCancelNotification(notification, false));
  }

  /// <summary>
  /// Index 25 bridge, the one traced in the SwigDirectorConnect example: created when
  /// handleOpenNotification is overridden, then called with the raw pointer.
  /// </summary>
  private void SwigDirectorMethodhandleOpenNotification(IntPtr notification) {
    handleOpenNotification((notification == IntPtr.Zero) ? null : new IItemOpenNotification(notification, false));
  }

  private void SwigDirectorMethodhandleOpenErrorNotification(IntPtr notification) {
    handleOpenErrorNotification((notification == IntPtr.Zero) ? null : new IItemOpenErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleOpenCancelNotification(IntPtr notification) {
    handleOpenCancelNotification((notification == IntPtr.Zero) ? null : new IItemOpenCancelNotification(notification, false));
  }

  private void SwigDirectorMethodhandlePrepareOpenCompleteNotification(IntPtr notification) {
    handlePrepareOpenCompleteNotification((notification == IntPtr.Zero) ? null : new IItemPrepareOpenCompleteNotification(notification, false));
  }

  private void SwigDirectorMethodhandlePrepareOpenErrorNotification(IntPtr notification) {
    handlePrepareOpenErrorNotification((notification == IntPtr.Zero) ? null : new IItemPrepareOpenErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandlePrepareOpenCancelNotification(IntPtr notification) {
    handlePrepareOpenCancelNotification((notification == IntPtr.Zero) ? null : new IItemPrepareOpenCancelNotification(notification, false));
  }

  /// <summary>
  /// An exception thrown by the override propagates out of this bridge into the native caller,
  /// since nothing here catches it.
  /// </summary>
  private void SwigDirectorMethodhandleUpdateNotification(IntPtr notification) {
    handleUpdateNotification((notification == IntPtr.Zero) ? null : new IItemsUpdatedNotification(notification, false));
  }

  private void SwigDirectorMethodhandleSyncErrorNotification(IntPtr notification) {
    handleSyncErrorNotification((notification == IntPtr.Zero) ? null : new IItemSyncErrorNotification(notification, false));
  }

  private void SwigDirectorMethodhandleViewsNotification(IntPtr notification) {
    handleViewsNotification((notification == IntPtr.Zero) ? null : new IItemViewsNotification(notification, false));
  }

  private void SwigDirectorMethodhandleItemsPrepareViewsCompleteNotification(IntPtr notification) {
    handleItemsPrepareViewsCompleteNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareViewsCompleteNotification(notification, false));
  }

  private void SwigDirectorMethodhandleItemsPrepareViewsErrorNotification(IntPtr notification) {
    handleItemsPrepareViewsErrorNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareViewsErrorNotification(notification, false));
  }

  /// <summary>
  /// Last bridge, index 36, reached through swigDelegate36.
  /// </summary>
  private void SwigDirectorMethodhandleItemsPrepareViewsCancelNotification(IntPtr notification) {
    handleItemsPrepareViewsCancelNotification((notification == IntPtr.Zero) ? null : new IItemsPrepareViewsCancelNotification(notification, false));
  }

  /// <summary>
  /// Parameter type lists for the reflection lookups, one per index from 0 to 36. Each must match
  /// the parameter type of the handler with the same index, because GetMethod matches parameter
  /// types exactly. Static field initializers run before any instance constructor of this class, so
  /// SwigDirectorConnect always finds these arrays filled.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(IItemsAddedNotification) };
  private static Type[] swigMethodTypes1 = new Type[] { typeof(IItemsPrepareAddItemsToCancelNotification) };
  private static Type[] swigMethodTypes2 = new Type[] { typeof(IItemsPrepareAddItemsToErrorNotification) };
  private static Type[] swigMethodTypes3 = new Type[] { typeof(IItemsAddErrorNotification) };
  private static Type[] swigMethodTypes4 = new Type[] { typeof(IItemNamingConflictChallengeMessage) };
  private static Type[] swigMethodTypes5 = new Type[] { typeof(ISyncConflictsChallengeMessage) };
  private static Type[] swigMethodTypes6 = new Type[] { typeof(IItemRenameChallengeMessage) };
  private static Type[] swigMethodTypes7 = new Type[] { typeof(IItemRenameErrorNotification) };
  private static Type[] swigMethodTypes8 = new Type[] { typeof(IItemsRemovedNotification) };
  private static Type[] swigMethodTypes9 = new Type[] { typeof(IItemsGetItemsNotification) };
  private static Type[] swigMethodTypes10 = new Type[] { typeof(IItemsGetItemFromStringNotification) };
  private static Type[] swigMethodTypes11 = new Type[] { typeof(IItemsGetChildrenNotification) };
  private static Type[] swigMethodTypes12 = new Type[] { typeof(IItemsGetChildrenByPageNotification) };
  private static Type[] swigMethodTypes13 = new Type[] { typeof(IItemsGetParentNotification) };
  private static Type[] swigMethodTypes14 = new Type[] { typeof(IItemsGetChildrenErrorNotification) };
  private static Type[] swigMethodTypes15 = new Type[] { typeof(IItemsGetItemFromStringErrorNotification) };
  private static Type[] swigMethodTypes16 = new Type[] { typeof(IItemsGetChildrenCancelNotification) };
  private static Type[] swigMethodTypes17 = new Type[] { typeof(IItemsGetParentErrorNotification) };
  /// <summary>
  /// Index 18 holds a single type, so the lookup matches only a one-parameter
  /// handleMetaDataNotification taking IItemMetaDataNotification.
  /// </summary>
  private static Type[] swigMethodTypes18 = new Type[] { typeof(IItemMetaDataNotification) };
  private static Type[] swigMethodTypes19 = new Type[] { typeof(IItemsMetaDataChallengeMessage) };
  private static Type[] swigMethodTypes20 = new Type[] { typeof(IItemsMetaDataErrorNotification) };
  private static Type[] swigMethodTypes21 = new Type[] { typeof(IItemsPrepareMetaDataCompleteNotification) };
  private static Type[] swigMethodTypes22 = new Type[] { typeof(IItemsPrepareMetaDataErrorNotification) };
  private static Type[] swigMethodTypes23 = new Type[] { typeof(IItemsMetaDataCancelNotification) };
  private static Type[] swigMethodTypes24 = new Type[] { typeof(IItemsPrepareMetaDataCancelNotification) };
  private static Type[] swigMethodTypes25 = new Type[] { typeof(IItemOpenNotification) };
  private static Type[] swigMethodTypes26 = new Type[] { typeof(IItemOpenErrorNotification) };
  private static Type[] swigMethodTypes27 = new Type[] { typeof(IItemOpenCancelNotification) };
  private static Type[] swigMethodTypes28 = new Type[] { typeof(IItemPrepareOpenCompleteNotification) };
  private static Type[] swigMethodTypes29 = new Type[] { typeof(IItemPrepareOpenErrorNotification) };
  private static Type[] swigMethodTypes30 = new Type[] { typeof(IItemPrepareOpenCancelNotification) };
  private static Type[] swigMethodTypes31 = new Type[] { typeof(IItemsUpdatedNotification) };
  private static Type[] swigMethodTypes32 = new Type[] { typeof(IItemSyncErrorNotification) };
  private static Type[] swigMethodTypes33 = new Type[] { typeof(IItemViewsNotification) };
  private static Type[] swigMethodTypes34 = new Type[] { typeof(IItemsPrepareViewsCompleteNotification) };
  private static Type[] swigMethodTypes35 = new Type[] { typeof(IItemsPrepareViewsErrorNotification) };
  /// <summary>
  /// Last index, 36. Adding a handler means adding one new index to every parallel list: delegate
  /// type, field, handle method, name check, delegate creation, connect argument, bridge and this
  /// type array.
  /// </summary>
  private static Type[] swigMethodTypes36 = new Type[] { typeof(IItemsPrepareViewsCancelNotification) };
}

}
