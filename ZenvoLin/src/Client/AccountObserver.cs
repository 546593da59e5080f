/*
 * Turns the sync engine's account notifications into Rx streams and answers its account
 * challenges. Each notification handler wraps the notification's values in a small private message
 * and pushes it through one of seven subjects. Each challenge handler settles its challenge by
 * calling a delegate given at construction or set as a property, and cancels it when there is no
 * delegate or it returns null. Subscribers attach through the Subscribe overloads, one per message
 * type, and get messages on the thread that calls the handler. ObserveOnUIThread gives a view
 * whose subscriptions are posted to UIContext instead, which starts as the constructing thread's
 * context.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace ZenvoLin.Client
{
    /// <summary>
    /// Allows Rx observation of the account events, in the manner of ItemStreamsObserver.
    /// </summary>
    public class AccountObserver : IAccountObserver, IAccountObservable
    {
        #region Class

        /// <summary>
        /// Called with the notification's URL as a string when the engine says the cookie cache
        /// must be cleared.
        /// </summary>
        private readonly Action<string> m_cookiesExpired;
        /// <summary>
        /// Set only in the constructor; handleAuthenticationChallenge calls it synchronously inside
        /// the engine's callback, so the challenge is settled only after it returns.
        /// </summary>
        private readonly Func<IEnumerable<IAuthContentType>, string, IMetaLink, IAuthContentType> m_authChallenge;

        /// <summary>
        /// The UI thread's context, which ObserveOnUIThread delivers on: the constructing thread's,
        /// unless the host hands in its UI thread's (the engine's observers may be made on a pool
        /// thread).
        /// </summary>
        public SynchronizationContext UIContext { get; set; }

        public AccountObserver(Action<string> cookiesExpired, Func<IEnumerable<IAuthContentType>, string, IMetaLink, IAuthContentType> authChallenge) : base()
        {
            m_cookiesExpired = cookiesExpired;
            m_authChallenge = authChallenge;
            // Null when the constructing thread has no context; UI-thread subscriptions then get
            // messages on the thread that raised them.
            UIContext = SynchronizationContext.Current;

            m_accountAdded = new Subject<IAccountAdded>();
            m_accountRemoved = new Subject<IAccountRemoved>();
            m_accountsGet = new Subject<IAccountsGet>();
            m_accountStatus = new Subject<IAccountStatus>();
            m_authenticationChallenge = new Subject<IAuthenticationChallenge>();
            m_accountDisplayName = new Subject<IAccountDisplayName>();
            m_authenticationSettingsGet = new Subject<IAuthenticationSettingsGet>();
        }

        /// <summary>
        /// One subject per message type. A Subject keeps no history, so a message pushed before
        /// anyone subscribes is lost. OnNext runs every current subscriber before the handler
        /// returns.
        /// </summary>
        private Subject<IAccountAdded> m_accountAdded;
        private Subject<IAccountRemoved> m_accountRemoved;
        private Subject<IAccountsGet> m_accountsGet;
        private Subject<IAccountStatus> m_accountStatus;
        private Subject<IAuthenticationChallenge> m_authenticationChallenge;
        private Subject<IAccountDisplayName> m_accountDisplayName;
        private Subject<IAuthenticationSettingsGet> m_authenticationSettingsGet;

        /// <summary>
        /// The message classes are plain carriers, filled by the handlers from the notification's
        /// getters when it arrives; subscribers see them only through their interfaces.
        /// </summary>
        private class AccountAdded : IAccountAdded
        {
            public IEnumerable<IAccount> AddedAccounts { get; set; }
        }

        private class AccountRemoved : IAccountRemoved
        {
            public IEnumerable<int> RemovedAccountIds { get; set; }
        }

        private class AccountsGet : IAccountsGet
        {
            public IEnumerable<IAccount> CurrentAccounts { get; set; }
        }

        private class AccountStatus : IAccountStatus
        {
            public IAccount Account { get; set; }
            public bool IsAuthenticated { get; set; }
        }

        private class AccountDisplayName : IAccountDisplayName
        {
            public IAccount Account { get; set; }
            public string DisplayName { get; set; }
        }

        private class AuthenticationSettingsGet : IAuthenticationSettingsGet
        {
            public IAccount Account { get; set; }
            public IAuthContentType AuthType { get; set; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Supplies the name for a display name challenge; the UI-thread view reads and writes this
        /// same property.
        /// </summary>
        public Func<string> GetDisplayName { get; set; }

        /// <summary>
        /// Answers an account settings challenge; a null result cancels it.
        /// </summary>
        public Func<IContentType, IContentType> SettingsChallengeHandler { get; set; }

        public override void handleAddNotification(IAccountsAddedNotification accountsAddedNotification)
        {
            m_accountAdded.OnNext(new AccountAdded { AddedAccounts = accountsAddedNotification.getAccounts() });
        }

        public override void handleRemoveNotification(IAccountsRemovedNotification accountsRemovedNotification)
        {
            m_accountRemoved.OnNext(new AccountRemoved { RemovedAccountIds = accountsRemovedNotification.getAccountIds() });
        }

        public override void handleGetNotification(IAccountsGetNotification accountsGetNotification)
        {
            m_accountsGet.OnNext(new AccountsGet { CurrentAccounts = accountsGetNotification.getAccounts() });
        }

        public override void handleAuthenticationStatusNotification(IAuthenticationStatusNotification notif)
        {
            m_accountStatus.OnNext(new AccountStatus { Account = notif.getAccount(), IsAuthenticated = notif.isAuthenticated() });
        }

        /// <summary>
        /// The sign-in handler is given the challenge's content types, the account's name and its provider's icon;
        /// the content type it returns answers the challenge, and a null result (or no handler) cancels it.
        /// </summary>
        public override void handleAuthenticationChallenge(IAuthenticationChallengeMessage challengeMessage)
        {
            // Subscribers are told of the challenge before it is answered. Through
            // ObserveOnUIThread delivery is posted, so a UI subscriber may see it after it is
            // already resolved or cancelled.
            IAuthenticationChallenge challenge = challengeMessage.getChallenge();
            m_authenticationChallenge.OnNext(challenge);
            IAccount account = challenge.getAccount();
            // The account's display name and provider image are read only when a handler exists;
            // std_str turns the native name into a .NET string.
            IAuthContentType answer = m_authChallenge == null ? null
                : m_authChallenge(challenge.getAuthContentTypes(), account.getDisplayName().std_str(), account.getProvider().getImage());
            if (answer == null)
            {
                challenge.cancel();
                return;
            }

            // The chosen content type is set before resolve, so the challenge resolves with the
            // handler's answer.
            challenge.setAuthContentType(answer);
            challenge.resolve();
        }

        public override void handleAuthenticationSettingsNotification(IAuthenticationSettingsNotification authSettingsNotification)
        {
            m_authenticationSettingsGet.OnNext(new AuthenticationSettingsGet
            {
                Account = authSettingsNotification.getAccount(),
                AuthType = authSettingsNotification.getAuthType()
            });
        }

        public override void handleClearCookieCacheRequiredNotification(IClearCookieCacheRequiredNotification notif)
        {
            // With no handler, nothing is done with the request.
            if (m_cookiesExpired != null)
                m_cookiesExpired(notif.getUrl().std_str());
        }

        /// <summary>
        /// As for item streams: without GetDisplayName the challenge is cancelled.
        /// </summary>
        public override void handleDisplayNameChallenge(IAccountDisplayNameChallengeMessage challengeMessage)
        {
            IAccountDisplayNameChallenge challenge = challengeMessage.getChallenge();
            if (GetDisplayName == null)
            {
                challenge.cancel();
                return;
            }

            // The delegate's string is wrapped in a SyncString for the native call and set before
            // resolve.
            challenge.setDisplayName(new SyncString(GetDisplayName()));
            challenge.resolve();
        }

        public override void handleDisplayNameNotification(IAccountDisplayNameNotification notif)
        {
            m_accountDisplayName.OnNext(new AccountDisplayName
            {
                Account = notif.getAccount(),
                DisplayName = notif.getDisplayName().std_str()
            });
        }

        public override void handleSettingsChallenge(IAccountSettingsChallengeMessage challengeMessage)
        {
            var challenge = challengeMessage.getChallenge();
            // Only whether the handler's result is null counts here: a non-null result resolves
            // the challenge, while a null result or no handler cancels it.
            if (SettingsChallengeHandler != null && SettingsChallengeHandler(challenge.getProviderContentType()) != null)
                challenge.resolve();
            else
                challenge.cancel();
        }

        #endregion

        #region IObservable

        /// <summary>
        /// Each Subscribe returns the subject's subscription, and disposing it stops delivery to
        /// that observer. The overloads differ only by the observer's message type.
        /// </summary>
        public IDisposable Subscribe(IObserver<IAccountAdded> observer)
        {
            return m_accountAdded.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IAccountRemoved> observer)
        {
            return m_accountRemoved.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IAccountsGet> observer)
        {
            return m_accountsGet.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IAccountStatus> observer)
        {
            return m_accountStatus.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IAuthenticationChallenge> observer)
        {
            return m_authenticationChallenge.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IAccountDisplayName> observer)
        {
            return m_accountDisplayName.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IAuthenticationSettingsGet> observer)
        {
            return m_authenticationSettingsGet.Subscribe(observer);
        }

        /// <summary>
        /// The same messages, delivered on the UI thread's context.
        /// </summary>
        public IAccountObservable ObserveOnUIThread()
        {
            // Each call makes a new view that holds no subjects of its own, so every view shares
            // this observer's streams and its GetDisplayName.
            return new UIThreadAccountObservable(this);
        }

        private class UIThreadAccountObservable : IAccountObservable
        {
            private readonly AccountObserver m_source;

            public UIThreadAccountObservable(AccountObserver source)
            {
                m_source = source;
            }

            /// <summary>
            /// Forwards to the source, so setting it through the view changes the name the source
            /// uses for display name challenges.
            /// </summary>
            public Func<string> GetDisplayName { get { return m_source.GetDisplayName; } set { m_source.GetDisplayName = value; } }

            private IDisposable Observe<T>(IObserver<T> observer)
            {
                // The cast relies on the source being an IObservable<T> for the calling overload's
                // message type; for any other type it throws InvalidCastException.
                IObservable<T> source = (IObservable<T>)m_source;
                // UIContext is read at subscribe time, so changing it later affects only later
                // subscriptions. With a context, ObserveOn posts each message to it; without one,
                // messages arrive on the raising thread, as from the source.
                return (m_source.UIContext == null ? source : source.ObserveOn(m_source.UIContext)).Subscribe(observer);
            }

            public IDisposable Subscribe(IObserver<IAccountAdded> observer) { return Observe(observer); }
            public IDisposable Subscribe(IObserver<IAccountRemoved> observer) { return Observe(observer); }
            public IDisposable Subscribe(IObserver<IAccountsGet> observer) { return Observe(observer); }
            public IDisposable Subscribe(IObserver<IAccountStatus> observer) { return Observe(observer); }
            public IDisposable Subscribe(IObserver<IAuthenticationChallenge> observer) { return Observe(observer); }
            public IDisposable Subscribe(IObserver<IAccountDisplayName> observer) { return Observe(observer); }
            public IDisposable Subscribe(IObserver<IAuthenticationSettingsGet> observer) { return Observe(observer); }
        }

        #endregion
    }
}
