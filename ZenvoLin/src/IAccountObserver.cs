/*
 * Wraps a native account observer so that C# code can receive its authentication, display-name,
 * settings, add/remove/get, certificate-check, sync-interval and web-identity callbacks by
 * subclassing. The public constructor creates and owns a native object. It then uses reflection on
 * the runtime type to find which of the 27 handle methods a subclass overrides, and hands the
 * native side one delegate per override (null otherwise) in a fixed slot order. When native code
 * fires a callback, the matching private bridge turns the raw pointer into a wrapper, or null, and
 * calls the virtual method, so the subclass override runs. The base versions of the virtual
 * methods forward straight to native through ZenvoLinPINVOKE, and Dispose or the finalizer
 * releases an owned native object once, under a lock.
 */
namespace ZenvoLin {
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// An instance plays one of two roles. Built by the internal constructor, it is a plain handle
    /// around an existing native object. Built by the public constructor, it is a director whose
    /// overrides receive native callbacks. A subclass overrides only the handle methods it needs;
    /// slots it leaves alone are never registered with native.
    /// </summary>
    public class IAccountObserver : global::System.IDisposable {
        /// <summary>
        /// Native object address paired with this wrapper. HandleRef keeps this wrapper reachable
        /// for the length of each P/Invoke call that receives it. After disposal it holds a zero
        /// pointer, and any later call passes that zero pointer to native.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper must delete the native object on dispose. The public constructor
        /// always sets it; the internal constructor takes the caller's flag. It is protected, so
        /// subclasses can read or change ownership.
        /// </summary>
        protected bool swigCMemOwn;
        /// <summary>
        /// Each delegate type matches one native callback slot and receives the callback argument
        /// as a raw pointer. The numbers 0 to 26 are the positions used in SwigDirectorConnect and
        /// in the director_connect call, so this numbering must stay in step with that argument
        /// order.
        /// </summary>
        public delegate void SwigDelegateIAccountObserver_0(IntPtr challengeMessage);
        /// <summary>
        /// Each swigDelegateN field holds the delegate handed to native for slot N, or stays null
        /// when the subclass does not override that method. Storing the delegates in instance
        /// fields keeps them alive as long as this wrapper lives. A delegate referenced only by
        /// native code can be collected by the garbage collector, leaving native with a dangling
        /// function pointer.
        /// </summary>
        private SwigDelegateIAccountObserver_0 swigDelegate0;
        
        public delegate void SwigDelegateIAccountObserver_1(IntPtr authSettingsNotification);
        private SwigDelegateIAccountObserver_1 swigDelegate1;
        
        public delegate void SwigDelegateIAccountObserver_2(IntPtr notif);
        private SwigDelegateIAccountObserver_2 swigDelegate2;
        
        public delegate void SwigDelegateIAccountObserver_3(IntPtr challengeMessage);
        private SwigDelegateIAccountObserver_3 swigDelegate3;
        
        public delegate void SwigDelegateIAccountObserver_4(IntPtr notif);
        private SwigDelegateIAccountObserver_4 swigDelegate4;
        
        public delegate void SwigDelegateIAccountObserver_5(IntPtr notif);
        private SwigDelegateIAccountObserver_5 swigDelegate5;
        
        public delegate void SwigDelegateIAccountObserver_6(IntPtr notif);
        private SwigDelegateIAccountObserver_6 swigDelegate6;
        
        public delegate void SwigDelegateIAccountObserver_7(IntPtr authErrorNotification);
        private SwigDelegateIAccountObserver_7 swigDelegate7;
        
        public delegate void SwigDelegateIAccountObserver_8(IntPtr notif);
        private SwigDelegateIAccountObserver_8 swigDelegate8;
        
        public delegate void SwigDelegateIAccountObserver_9(IntPtr notif);
        private SwigDelegateIAccountObserver_9 swigDelegate9;
        
        public delegate void SwigDelegateIAccountObserver_10(IntPtr notif);
        private SwigDelegateIAccountObserver_10 swigDelegate10;
        
        public delegate void SwigDelegateIAccountObserver_11(IntPtr challengeMessage);
        private SwigDelegateIAccountObserver_11 swigDelegate11;
        
        /// <summary>
        /// Parameter names such as this one only label the pointer; the argument is still a raw
        /// IntPtr, not the wrapper type of the same name.
        /// </summary>
        public delegate void SwigDelegateIAccountObserver_12(IntPtr IAccountSettingsNotification);
        private SwigDelegateIAccountObserver_12 swigDelegate12;
        
        public delegate void SwigDelegateIAccountObserver_13(IntPtr IAccountSettingsErrorNotification);
        private SwigDelegateIAccountObserver_13 swigDelegate13;
        
        public delegate void SwigDelegateIAccountObserver_14(IntPtr IAccountsAddedNotification);
        private SwigDelegateIAccountObserver_14 swigDelegate14;
        
        public delegate void SwigDelegateIAccountObserver_15(IntPtr IAccountAddErrorNotification);
        private SwigDelegateIAccountObserver_15 swigDelegate15;
        
        public delegate void SwigDelegateIAccountObserver_16(IntPtr IAccountsRemovedNotification);
        private SwigDelegateIAccountObserver_16 swigDelegate16;
        
        public delegate void SwigDelegateIAccountObserver_17(IntPtr IAccountRemoveErrorNotification);
        private SwigDelegateIAccountObserver_17 swigDelegate17;
        
        public delegate void SwigDelegateIAccountObserver_18(IntPtr IAccountsGetNotification);
        private SwigDelegateIAccountObserver_18 swigDelegate18;
        
        public delegate void SwigDelegateIAccountObserver_19(IntPtr challengeMessage);
        private SwigDelegateIAccountObserver_19 swigDelegate19;
        
        public delegate void SwigDelegateIAccountObserver_20(IntPtr notif);
        private SwigDelegateIAccountObserver_20 swigDelegate20;
        
        public delegate void SwigDelegateIAccountObserver_21(IntPtr notif);
        private SwigDelegateIAccountObserver_21 swigDelegate21;
        
        public delegate void SwigDelegateIAccountObserver_22(IntPtr challengeMessage);
        private SwigDelegateIAccountObserver_22 swigDelegate22;
        
        public delegate void SwigDelegateIAccountObserver_23(IntPtr notif);
        private SwigDelegateIAccountObserver_23 swigDelegate23;
        
        public delegate void SwigDelegateIAccountObserver_24(IntPtr notif);
        private SwigDelegateIAccountObserver_24 swigDelegate24;
        
        public delegate void SwigDelegateIAccountObserver_25(IntPtr notif);
        private SwigDelegateIAccountObserver_25 swigDelegate25;
        
        /// <summary>
        /// Slot 26 is the last one, giving 27 slots in all: 0 through 26.
        /// </summary>
        public delegate void SwigDelegateIAccountObserver_26(IntPtr notification);
        private SwigDelegateIAccountObserver_26 swigDelegate26;
        
        /// <summary>
        /// Parameter type lists for the reflection lookup in SwigDerivedClassHasMethod, one per
        /// slot, each holding the single parameter type of the matching handle method. They are
        /// static, so all instances share them, and the static constructor fills them once.
        /// </summary>
        private static global::System.Type[] swigMethodTypes0;
        private static global::System.Type[] swigMethodTypes1;
        private static global::System.Type[] swigMethodTypes2;
        private static global::System.Type[] swigMethodTypes3;
        private static global::System.Type[] swigMethodTypes4;
        private static global::System.Type[] swigMethodTypes5;
        private static global::System.Type[] swigMethodTypes6;
        private static global::System.Type[] swigMethodTypes7;
        private static global::System.Type[] swigMethodTypes8;
        private static global::System.Type[] swigMethodTypes9;
        private static global::System.Type[] swigMethodTypes10;
        private static global::System.Type[] swigMethodTypes11;
        private static global::System.Type[] swigMethodTypes12;
        private static global::System.Type[] swigMethodTypes13;
        private static global::System.Type[] swigMethodTypes14;
        private static global::System.Type[] swigMethodTypes15;
        private static global::System.Type[] swigMethodTypes16;
        private static global::System.Type[] swigMethodTypes17;
        private static global::System.Type[] swigMethodTypes18;
        private static global::System.Type[] swigMethodTypes19;
        private static global::System.Type[] swigMethodTypes20;
        private static global::System.Type[] swigMethodTypes21;
        private static global::System.Type[] swigMethodTypes22;
        private static global::System.Type[] swigMethodTypes23;
        private static global::System.Type[] swigMethodTypes24;
        private static global::System.Type[] swigMethodTypes25;
        private static global::System.Type[] swigMethodTypes26;
        
        /// <summary>
        /// Wraps an existing native pointer without connecting callbacks, so overrides in a
        /// subclass built this way are never called from native. cMemoryOwn decides whether Dispose
        /// deletes the native object. Pass false for an object freed elsewhere, or it would be
        /// deleted twice.
        /// </summary>
        internal IAccountObserver(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }
        
        /// <summary>
        /// Gives the native handle for marshalling. A null wrapper becomes a zero pointer, so
        /// callers can pass null without checking first; the null wrapper in that HandleRef is
        /// harmless because there is nothing to keep alive.
        /// </summary>
        internal static HandleRef getCPtr(IAccountObserver obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
        
        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It then
        /// releases the native object on the finalizer thread through the same path.
        /// </summary>
        ~IAccountObserver() {
            Dispose(false);
        }
        
        /// <summary>
        /// Releases the native object now and takes this object off the finalization queue, so the
        /// finalizer will not repeat the work later.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Shared by Dispose and the finalizer; both release the native object in exactly the same
        /// way. Only the first call does anything, because the handle is zeroed at the end and
        /// later calls find it zero.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            // The lock stops an explicit Dispose on one thread and a second Dispose elsewhere from
            // both passing the checks below and deleting the native object twice.
            lock(this) {
                if(swigCPtr.Handle != IntPtr.Zero) {
                    // Only an owning wrapper deletes. A non-owning wrapper, such as one created
                    // with false by the internal constructor, just forgets its pointer.
                    if (swigCMemOwn) {
                        // The flag is cleared before the delete, so any later or re-entrant call
                        // sees the object as no longer owned and skips the delete.
                        swigCMemOwn = false;
                        ZenvoLinPINVOKE.delete_IAccountObserver(swigCPtr);
                    }
                    // Zeroing the handle turns later Dispose calls into no-ops and makes getCPtr
                    // return a zero pointer for this wrapper.
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }
        
        /// <summary>
        /// This is the pattern for every handle method's base version: call the native
        /// implementation for this object through ZenvoLinPINVOKE, passing the argument's own
        /// native pointer from its getCPtr. An override replaces this forwarding; the native
        /// behaviour then runs only if the override calls base.handleAuthenticationChallenge.
        /// </summary>
        public virtual void handleAuthenticationChallenge(IAuthenticationChallengeMessage challengeMessage) {
            ZenvoLinPINVOKE.IAccountObserver_handleAuthenticationChallenge(swigCPtr, IAuthenticationChallengeMessage.getCPtr(challengeMessage));
        }
        
        public virtual void handleAuthenticationSettingsNotification(IAuthenticationSettingsNotification authSettingsNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleAuthenticationSettingsNotification(swigCPtr, IAuthenticationSettingsNotification.getCPtr(authSettingsNotification));
        }
        
        public virtual void handleClearCookieCacheRequiredNotification(IClearCookieCacheRequiredNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleClearCookieCacheRequiredNotification(swigCPtr, IClearCookieCacheRequiredNotification.getCPtr(notif));
        }
        
        public virtual void handleDisplayNameChallenge(IAccountDisplayNameChallengeMessage challengeMessage) {
            ZenvoLinPINVOKE.IAccountObserver_handleDisplayNameChallenge(swigCPtr, IAccountDisplayNameChallengeMessage.getCPtr(challengeMessage));
        }
        
        public virtual void handleDisplayNameNotification(IAccountDisplayNameNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleDisplayNameNotification(swigCPtr, IAccountDisplayNameNotification.getCPtr(notif));
        }
        
        public virtual void handleDisplayNameCancelNotification(IAccountDisplayNameCancelNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleDisplayNameCancelNotification(swigCPtr, IAccountDisplayNameCancelNotification.getCPtr(notif));
        }
        
        public virtual void handleAuthenticationCancelNotification(IAuthenticationCancelNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleAuthenticationCancelNotification(swigCPtr, IAuthenticationCancelNotification.getCPtr(notif));
        }
        
        /// <summary>
        /// Same forwarding as the other handle methods. A subclass that overrides this error
        /// callback gets it through slot 7 of the director connection.
        /// </summary>
        public virtual void handleAuthenticationErrorNotification(IAuthenticationErrorNotification authErrorNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleAuthenticationErrorNotification(swigCPtr, IAuthenticationErrorNotification.getCPtr(authErrorNotification));
        }
        
        public virtual void handleAuthenticationStatusNotification(IAuthenticationStatusNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleAuthenticationStatusNotification(swigCPtr, IAuthenticationStatusNotification.getCPtr(notif));
        }
        
        public virtual void handleRequestCredResetNotification(IRequestCredResetNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleRequestCredResetNotification(swigCPtr, IRequestCredResetNotification.getCPtr(notif));
        }
        
        public virtual void handleRequestCredResetErrorNotification(IRequestCredResetErrorNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleRequestCredResetErrorNotification(swigCPtr, IRequestCredResetErrorNotification.getCPtr(notif));
        }
        
        public virtual void handleSettingsChallenge(IAccountSettingsChallengeMessage challengeMessage) {
            ZenvoLinPINVOKE.IAccountObserver_handleSettingsChallenge(swigCPtr, IAccountSettingsChallengeMessage.getCPtr(challengeMessage));
        }
        
        /// <summary>
        /// The parameter has the same name as its type. By the C# rule for such names,
        /// IAccountSettingsNotification.getCPtr still reaches the member of the type while the
        /// argument itself is passed by name.
        /// </summary>
        public virtual void handleSettingsNotification(IAccountSettingsNotification IAccountSettingsNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleSettingsNotification(swigCPtr, IAccountSettingsNotification.getCPtr(IAccountSettingsNotification));
        }
        
        public virtual void handleSettingsErrorNotification(IAccountSettingsErrorNotification IAccountSettingsErrorNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleSettingsErrorNotification(swigCPtr, IAccountSettingsErrorNotification.getCPtr(IAccountSettingsErrorNotification));
        }
        
        public virtual void handleAddNotification(IAccountsAddedNotification IAccountsAddedNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleAddNotification(swigCPtr, IAccountsAddedNotification.getCPtr(IAccountsAddedNotification));
        }
        
        public virtual void handleAddErrorNotification(IAccountAddErrorNotification IAccountAddErrorNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleAddErrorNotification(swigCPtr, IAccountAddErrorNotification.getCPtr(IAccountAddErrorNotification));
        }
        
        public virtual void handleRemoveNotification(IAccountsRemovedNotification IAccountsRemovedNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleRemoveNotification(swigCPtr, IAccountsRemovedNotification.getCPtr(IAccountsRemovedNotification));
        }
        
        public virtual void handleRemoveErrorNotification(IAccountRemoveErrorNotification IAccountRemoveErrorNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleRemoveErrorNotification(swigCPtr, IAccountRemoveErrorNotification.getCPtr(IAccountRemoveErrorNotification));
        }
        
        /// <summary>
        /// Slot 18. Overriding this registers a delegate, and the override receives the
        /// notification wrapped by SwigDirectorMethodhandleGetNotification.
        /// </summary>
        public virtual void handleGetNotification(IAccountsGetNotification IAccountsGetNotification) {
            ZenvoLinPINVOKE.IAccountObserver_handleGetNotification(swigCPtr, IAccountsGetNotification.getCPtr(IAccountsGetNotification));
        }
        
        public virtual void handleSslVerifyCertChallenge(IAccountSslVerifyCertChallengeMessage challengeMessage) {
            ZenvoLinPINVOKE.IAccountObserver_handleSslVerifyCertChallenge(swigCPtr, IAccountSslVerifyCertChallengeMessage.getCPtr(challengeMessage));
        }
        
        public virtual void handleSslVerifyCertNotification(IAccountSslVerifyCertNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleSslVerifyCertNotification(swigCPtr, IAccountSslVerifyCertNotification.getCPtr(notif));
        }
        
        public virtual void handleSslVerifyCertCancelNotification(IAccountSslVerifyCertCancelNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleSslVerifyCertCancelNotification(swigCPtr, IAccountSslVerifyCertCancelNotification.getCPtr(notif));
        }
        
        /// <summary>
        /// Slot 22, the sync-interval challenge. Its base version forwards to native like the rest.
        /// </summary>
        public virtual void handleSyncIntervalChallenge(IAccountSyncIntervalChallengeMessage challengeMessage) {
            ZenvoLinPINVOKE.IAccountObserver_handleSyncIntervalChallenge(swigCPtr, IAccountSyncIntervalChallengeMessage.getCPtr(challengeMessage));
        }
        
        public virtual void handleSyncIntervalNotification(IAccountSyncIntervalNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleSyncIntervalNotification(swigCPtr, IAccountSyncIntervalNotification.getCPtr(notif));
        }
        
        public virtual void handleSyncIntervalCancelNotification(IAccountSyncIntervalCancelNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleSyncIntervalCancelNotification(swigCPtr, IAccountSyncIntervalCancelNotification.getCPtr(notif));
        }
        
        public virtual void handleSyncIntervalErrorNotification(IAccountSyncIntervalErrorNotification notif) {
            ZenvoLinPINVOKE.IAccountObserver_handleSyncIntervalErrorNotification(swigCPtr, IAccountSyncIntervalErrorNotification.getCPtr(notif));
        }
        
        /// <summary>
        /// Slot 26, the final handle method. Its parameter type is the one stored in
        /// swigMethodTypes26.
        /// </summary>
        public virtual void handleWebIdentityNotification(IAccountWebIdentityNotification notification) {
            ZenvoLinPINVOKE.IAccountObserver_handleWebIdentityNotification(swigCPtr, IAccountWebIdentityNotification.getCPtr(notification));
        }
        
        /// <summary>
        /// Creates a new native observer, takes ownership of it (true), then wires the callbacks.
        /// Constructor chaining sets swigCPtr before SwigDirectorConnect runs, and that step needs
        /// the pointer. GetType already returns the most derived type while this constructor runs,
        /// so the reflection check sees a subclass's overrides.
        /// </summary>
        public IAccountObserver() : this(ZenvoLinPINVOKE.new_IAccountObserver(), true) {
            SwigDirectorConnect();
        }
        
        /// <summary>
        /// Runs once per instance, during construction. Example: a subclass that overrides only
        /// handleAddNotification and handleGetNotification gets delegates in slots 14 and 18. The
        /// other 25 slots are passed to native as null.
        /// </summary>
        private void SwigDirectorConnect() {
            // Each check must use the same index for the method name, the type array, the delegate
            // type and the field. A mismatch would bind a callback to the wrong bridge or look up
            // the wrong signature.
            if (SwigDerivedClassHasMethod("handleAuthenticationChallenge", swigMethodTypes0))
                swigDelegate0 = new SwigDelegateIAccountObserver_0(SwigDirectorMethodhandleAuthenticationChallenge);
            if (SwigDerivedClassHasMethod("handleAuthenticationSettingsNotification", swigMethodTypes1))
                swigDelegate1 = new SwigDelegateIAccountObserver_1(SwigDirectorMethodhandleAuthenticationSettingsNotification);
            if (SwigDerivedClassHasMethod("handleClearCookieCacheRequiredNotification", swigMethodTypes2))
                swigDelegate2 = new SwigDelegateIAccountObserver_2(SwigDirectorMethodhandleClearCookieCacheRequiredNotification);
            if (SwigDerivedClassHasMethod("handleDisplayNameChallenge", swigMethodTypes3))
                swigDelegate3 = new SwigDelegateIAccountObserver_3(SwigDirectorMethodhandleDisplayNameChallenge);
            if (SwigDerivedClassHasMethod("handleDisplayNameNotification", swigMethodTypes4))
                swigDelegate4 = new SwigDelegateIAccountObserver_4(SwigDirectorMethodhandleDisplayNameNotification);
            if (SwigDerivedClassHasMethod("handleDisplayNameCancelNotification", swigMethodTypes5))
                swigDelegate5 = new SwigDelegateIAccountObserver_5(SwigDirectorMethodhandleDisplayNameCancelNotification);
            if (SwigDerivedClassHasMethod("handleAuthenticationCancelNotification", swigMethodTypes6))
                swigDelegate6 = new SwigDelegateIAccountObserver_6(SwigDirectorMethodhandleAuthenticationCancelNotification);
            if (SwigDerivedClassHasMethod("handleAuthenticationErrorNotification", swigMethodTypes7))
                swigDelegate7 = new SwigDelegateIAccountObserver_7(SwigDirectorMethodhandleAuthenticationErrorNotification);
            if (SwigDerivedClassHasMethod("handleAuthenticationStatusNotification", swigMethodTypes8))
                swigDelegate8 = new SwigDelegateIAccountObserver_8(SwigDirectorMethodhandleAuthenticationStatusNotification);
            if (SwigDerivedClassHasMethod("handleRequestCredResetNotification", swigMethodTypes9))
                swigDelegate9 = new SwigDelegateIAccountObserver_9(SwigDirectorMethodhandleRequestCredResetNotification);
            if (SwigDerivedClassHasMethod("handleRequestCredResetErrorNotification", swigMethodTypes10))
                swigDelegate10 = new SwigDelegateIAccountObserver_10(SwigDirectorMethodhandleRequestCredResetErrorNotification);
            if (SwigDerivedClassHasMethod("handleSettingsChallenge", swigMethodTypes11))
                swigDelegate11 = new SwigDelegateIAccountObserver_11(SwigDirectorMethodhandleSettingsChallenge);
            if (SwigDerivedClassHasMethod("handleSettingsNotification", swigMethodTypes12))
                swigDelegate12 = new SwigDelegateIAccountObserver_12(SwigDirectorMethodhandleSettingsNotification);
            if (SwigDerivedClassHasMethod("handleSettingsErrorNotification", swigMethodTypes13))
                swigDelegate13 = new SwigDelegateIAccountObserver_13(SwigDirectorMethodhandleSettingsErrorNotification);
            if (SwigDerivedClassHasMethod("handleAddNotification", swigMethodTypes14))
                swigDelegate14 = new SwigDelegateIAccountObserver_14(SwigDirectorMethodhandleAddNotification);
            if (SwigDerivedClassHasMethod("handleAddErrorNotification", swigMethodTypes15))
                swigDelegate15 = new SwigDelegateIAccountObserver_15(SwigDirectorMethodhandleAddErrorNotification);
            if (SwigDerivedClassHasMethod("handleRemoveNotification", swigMethodTypes16))
                swigDelegate16 = new SwigDelegateIAccountObserver_16(SwigDirectorMethodhandleRemoveNotification);
            if (SwigDerivedClassHasMethod("handleRemoveErrorNotification", swigMethodTypes17))
                swigDelegate17 = new SwigDelegateIAccountObserver_17(SwigDirectorMethodhandleRemoveErrorNotification);
            if (SwigDerivedClassHasMethod("handleGetNotification", swigMethodTypes18))
                swigDelegate18 = new SwigDelegateIAccountObserver_18(SwigDirectorMethodhandleGetNotification);
            if (SwigDerivedClassHasMethod("handleSslVerifyCertChallenge", swigMethodTypes19))
                swigDelegate19 = new SwigDelegateIAccountObserver_19(SwigDirectorMethodhandleSslVerifyCertChallenge);
            if (SwigDerivedClassHasMethod("handleSslVerifyCertNotification", swigMethodTypes20))
                swigDelegate20 = new SwigDelegateIAccountObserver_20(SwigDirectorMethodhandleSslVerifyCertNotification);
            if (SwigDerivedClassHasMethod("handleSslVerifyCertCancelNotification", swigMethodTypes21))
                swigDelegate21 = new SwigDelegateIAccountObserver_21(SwigDirectorMethodhandleSslVerifyCertCancelNotification);
            if (SwigDerivedClassHasMethod("handleSyncIntervalChallenge", swigMethodTypes22))
                swigDelegate22 = new SwigDelegateIAccountObserver_22(SwigDirectorMethodhandleSyncIntervalChallenge);
            if (SwigDerivedClassHasMethod("handleSyncIntervalNotification", swigMethodTypes23))
                swigDelegate23 = new SwigDelegateIAccountObserver_23(SwigDirectorMethodhandleSyncIntervalNotification);
            if (SwigDerivedClassHasMethod("handleSyncIntervalCancelNotification", swigMethodTypes24))
                swigDelegate24 = new SwigDelegateIAccountObserver_24(SwigDirectorMethodhandleSyncIntervalCancelNotification);
            if (SwigDerivedClassHasMethod("handleSyncIntervalErrorNotification", swigMethodTypes25))
                swigDelegate25 = new SwigDelegateIAccountObserver_25(SwigDirectorMethodhandleSyncIntervalErrorNotification);
            if (SwigDerivedClassHasMethod("handleWebIdentityNotification", swigMethodTypes26))
                swigDelegate26 = new SwigDelegateIAccountObserver_26(SwigDirectorMethodhandleWebIdentityNotification);
            // The 27 delegates are passed by position. Their order here must match the parameter
            // order of the native director_connect entry, or native callbacks would reach the
            // wrong bridge.
            ZenvoLinPINVOKE.IAccountObserver_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15, swigDelegate16, swigDelegate17, swigDelegate18, swigDelegate19, swigDelegate20, swigDelegate21, swigDelegate22, swigDelegate23, swigDelegate24, swigDelegate25, swigDelegate26);
        }
        
        /// <summary>
        /// Returns true when the runtime type, or a class between it and IAccountObserver, supplies
        /// its own body for the named handle method with the given parameter types.
        /// </summary>
        private bool SwigDerivedClassHasMethod(string methodName, global::System.Type[] methodTypes) {
            // GetMethod looks up an instance method, public or not, by exact name and parameter
            // types, searching the runtime type and its bases. An override is reported with the
            // class that declares it. Every name checked is declared here with a matching type
            // array, so the lookup always finds at least the base declaration.
            global::System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, methodTypes, null);
            // IsSubclassOf is false for a type compared with itself, so a plain IAccountObserver
            // yields false for every slot. Example: class A : IAccountObserver overrides
            // handleGetNotification, and class B : A overrides nothing. For a B instance, the
            // declaring type is A, which is a subclass, so slot 18 is still registered.
            bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IAccountObserver));
            return hasDerivedMethod;
        }
        
        /// <summary>
        /// Bridge that native calls for slot 0. A zero pointer becomes null, so overrides must
        /// accept a null argument. Otherwise the pointer is wrapped with false as the second
        /// argument, the value that in this class's own internal constructor means the wrapper will
        /// not delete the native object. The call is virtual, so it reaches the override whose
        /// presence registered this delegate.
        /// </summary>
        private void SwigDirectorMethodhandleAuthenticationChallenge(IntPtr challengeMessage) {
            handleAuthenticationChallenge((challengeMessage == IntPtr.Zero) ? null : new IAuthenticationChallengeMessage(challengeMessage, false));
        }
        
        private void SwigDirectorMethodhandleAuthenticationSettingsNotification(IntPtr authSettingsNotification) {
            handleAuthenticationSettingsNotification((authSettingsNotification == IntPtr.Zero) ? null : new IAuthenticationSettingsNotification(authSettingsNotification, false));
        }
        
        private void SwigDirectorMethodhandleClearCookieCacheRequiredNotification(IntPtr notif) {
            handleClearCookieCacheRequiredNotification((notif == IntPtr.Zero) ? null : new IClearCookieCacheRequiredNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleDisplayNameChallenge(IntPtr challengeMessage) {
            handleDisplayNameChallenge((challengeMessage == IntPtr.Zero) ? null : new IAccountDisplayNameChallengeMessage(challengeMessage, false));
        }
        
        private void SwigDirectorMethodhandleDisplayNameNotification(IntPtr notif) {
            handleDisplayNameNotification((notif == IntPtr.Zero) ? null : new IAccountDisplayNameNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleDisplayNameCancelNotification(IntPtr notif) {
            handleDisplayNameCancelNotification((notif == IntPtr.Zero) ? null : new IAccountDisplayNameCancelNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleAuthenticationCancelNotification(IntPtr notif) {
            handleAuthenticationCancelNotification((notif == IntPtr.Zero) ? null : new IAuthenticationCancelNotification(notif, false));
        }
        
        /// <summary>
        /// Same shape as the slot 0 bridge, for the authentication error callback in slot 7.
        /// </summary>
        private void SwigDirectorMethodhandleAuthenticationErrorNotification(IntPtr authErrorNotification) {
            handleAuthenticationErrorNotification((authErrorNotification == IntPtr.Zero) ? null : new IAuthenticationErrorNotification(authErrorNotification, false));
        }
        
        private void SwigDirectorMethodhandleAuthenticationStatusNotification(IntPtr notif) {
            handleAuthenticationStatusNotification((notif == IntPtr.Zero) ? null : new IAuthenticationStatusNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleRequestCredResetNotification(IntPtr notif) {
            handleRequestCredResetNotification((notif == IntPtr.Zero) ? null : new IRequestCredResetNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleRequestCredResetErrorNotification(IntPtr notif) {
            handleRequestCredResetErrorNotification((notif == IntPtr.Zero) ? null : new IRequestCredResetErrorNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleSettingsChallenge(IntPtr challengeMessage) {
            handleSettingsChallenge((challengeMessage == IntPtr.Zero) ? null : new IAccountSettingsChallengeMessage(challengeMessage, false));
        }
        
        /// <summary>
        /// Here the parameter named IAccountSettingsNotification is an IntPtr. The name after new
        /// is resolved as a type, so this line builds the wrapper type and passes the pointer into
        /// it.
        /// </summary>
        private void SwigDirectorMethodhandleSettingsNotification(IntPtr IAccountSettingsNotification) {
            handleSettingsNotification((IAccountSettingsNotification == IntPtr.Zero) ? null : new IAccountSettingsNotification(IAccountSettingsNotification, false));
        }
        
        private void SwigDirectorMethodhandleSettingsErrorNotification(IntPtr IAccountSettingsErrorNotification) {
            handleSettingsErrorNotification((IAccountSettingsErrorNotification == IntPtr.Zero) ? null : new IAccountSettingsErrorNotification(IAccountSettingsErrorNotification, false));
        }
        
        private void SwigDirectorMethodhandleAddNotification(IntPtr IAccountsAddedNotification) {
            handleAddNotification((IAccountsAddedNotification == IntPtr.Zero) ? null : new IAccountsAddedNotification(IAccountsAddedNotification, false));
        }
        
        private void SwigDirectorMethodhandleAddErrorNotification(IntPtr IAccountAddErrorNotification) {
            handleAddErrorNotification((IAccountAddErrorNotification == IntPtr.Zero) ? null : new IAccountAddErrorNotification(IAccountAddErrorNotification, false));
        }
        
        private void SwigDirectorMethodhandleRemoveNotification(IntPtr IAccountsRemovedNotification) {
            handleRemoveNotification((IAccountsRemovedNotification == IntPtr.Zero) ? null : new IAccountsRemovedNotification(IAccountsRemovedNotification, false));
        }
        
        private void SwigDirectorMethodhandleRemoveErrorNotification(IntPtr IAccountRemoveErrorNotification) {
            handleRemoveErrorNotification((IAccountRemoveErrorNotification == IntPtr.Zero) ? null : new IAccountRemoveErrorNotification(IAccountRemoveErrorNotification, false));
        }
        
        /// <summary>
        /// Slot 18 bridge. As with every bridge, it exists only as the target of a delegate created
        /// in SwigDirectorConnect and is never called directly from C#.
        /// </summary>
        private void SwigDirectorMethodhandleGetNotification(IntPtr IAccountsGetNotification) {
            handleGetNotification((IAccountsGetNotification == IntPtr.Zero) ? null : new IAccountsGetNotification(IAccountsGetNotification, false));
        }
        
        private void SwigDirectorMethodhandleSslVerifyCertChallenge(IntPtr challengeMessage) {
            handleSslVerifyCertChallenge((challengeMessage == IntPtr.Zero) ? null : new IAccountSslVerifyCertChallengeMessage(challengeMessage, false));
        }
        
        private void SwigDirectorMethodhandleSslVerifyCertNotification(IntPtr notif) {
            handleSslVerifyCertNotification((notif == IntPtr.Zero) ? null : new IAccountSslVerifyCertNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleSslVerifyCertCancelNotification(IntPtr notif) {
            handleSslVerifyCertCancelNotification((notif == IntPtr.Zero) ? null : new IAccountSslVerifyCertCancelNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleSyncIntervalChallenge(IntPtr challengeMessage) {
            handleSyncIntervalChallenge((challengeMessage == IntPtr.Zero) ? null : new IAccountSyncIntervalChallengeMessage(challengeMessage, false));
        }
        
        private void SwigDirectorMethodhandleSyncIntervalNotification(IntPtr notif) {
            handleSyncIntervalNotification((notif == IntPtr.Zero) ? null : new IAccountSyncIntervalNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleSyncIntervalCancelNotification(IntPtr notif) {
            handleSyncIntervalCancelNotification((notif == IntPtr.Zero) ? null : new IAccountSyncIntervalCancelNotification(notif, false));
        }
        
        private void SwigDirectorMethodhandleSyncIntervalErrorNotification(IntPtr notif) {
            handleSyncIntervalErrorNotification((notif == IntPtr.Zero) ? null : new IAccountSyncIntervalErrorNotification(notif, false));
        }
        
        /// <summary>
        /// Last bridge, slot 26. A new callback would need a delegate type, a field, a type array,
        /// a check in SwigDirectorConnect and a director_connect argument, all at the same new
        /// index.
        /// </summary>
        private void SwigDirectorMethodhandleWebIdentityNotification(IntPtr notification) {
            handleWebIdentityNotification((notification == IntPtr.Zero) ? null : new IAccountWebIdentityNotification(notification, false));
        }
        
        /// <summary>
        /// Static constructor. It runs before the first instance is created, so the type arrays are
        /// ready when SwigDirectorConnect uses them. Each array holds exactly one type because
        /// every handle method takes one parameter. Array N must hold the parameter type of the
        /// method checked with swigMethodTypesN, or GetMethod would look for a different signature.
        /// </summary>
        static IAccountObserver() {
            Type[] methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAuthenticationChallengeMessage);
            swigMethodTypes0 = methodTypes;
            // A fresh array is made for each slot. Reusing one array would leave every field
            // sharing it, and every lookup would use whichever type was written last.
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAuthenticationSettingsNotification);
            swigMethodTypes1 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IClearCookieCacheRequiredNotification);
            swigMethodTypes2 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountDisplayNameChallengeMessage);
            swigMethodTypes3 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountDisplayNameNotification);
            swigMethodTypes4 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountDisplayNameCancelNotification);
            swigMethodTypes5 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAuthenticationCancelNotification);
            swigMethodTypes6 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAuthenticationErrorNotification);
            swigMethodTypes7 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAuthenticationStatusNotification);
            swigMethodTypes8 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IRequestCredResetNotification);
            swigMethodTypes9 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IRequestCredResetErrorNotification);
            swigMethodTypes10 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSettingsChallengeMessage);
            swigMethodTypes11 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSettingsNotification);
            swigMethodTypes12 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSettingsErrorNotification);
            swigMethodTypes13 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountsAddedNotification);
            swigMethodTypes14 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountAddErrorNotification);
            swigMethodTypes15 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountsRemovedNotification);
            swigMethodTypes16 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountRemoveErrorNotification);
            swigMethodTypes17 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountsGetNotification);
            swigMethodTypes18 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSslVerifyCertChallengeMessage);
            swigMethodTypes19 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSslVerifyCertNotification);
            swigMethodTypes20 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSslVerifyCertCancelNotification);
            swigMethodTypes21 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSyncIntervalChallengeMessage);
            swigMethodTypes22 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSyncIntervalNotification);
            swigMethodTypes23 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSyncIntervalCancelNotification);
            swigMethodTypes24 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountSyncIntervalErrorNotification);
            swigMethodTypes25 = methodTypes;
            methodTypes = new global::System.Type[1];
            methodTypes[0] = typeof(IAccountWebIdentityNotification);
            // Slot 26 ends the list; 27 arrays are filled, one for each check in
            // SwigDirectorConnect.
            swigMethodTypes26 = methodTypes;
        }
    }
}
