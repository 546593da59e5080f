/*
 * Values given to the constructor are held until the engine raises its application settings
 * challenge. They are then written into the challenge's settings object, and the challenge is
 * resolved. The user settings challenge is resolved without changes. Each initialization complete
 * notification is wrapped with the engine's reported settings and pushed through a subject, so
 * only observers subscribed before the engine sends it receive it.
 */
using System;
using System.Reactive.Subjects;

namespace ZenvoLin.Client
{
    /// <summary>
    /// Answers the engine's application settings challenge with the values it was made with,
    /// resolves its user settings challenge, and allows Rx observation of the initialization
    /// complete message.
    /// </summary>
    public class AppObserver : IAppObserver, IObservable<IInitializationComplete>
    {
        #region Class

        /// <summary>
        /// Set once by the constructor, then copied into the engine's settings on every settings
        /// challenge, each wrapped in a new SyncString.
        /// </summary>
        private readonly string m_appName;
        private readonly string m_appVersion;
        private readonly string m_productName;
        private readonly string m_productVersion;
        private readonly string m_docPath;
        private readonly string m_osName;
        private readonly string m_osVersion;
        private readonly string m_machineId;
        private readonly string m_machineName;
        private readonly IAppSettings.eOSBitness m_bitness;
        /// <summary>
        /// Source behind Subscribe; a Subject does not replay, so observers that subscribe after a
        /// notification miss it.
        /// </summary>
        private Subject<IInitializationComplete> m_initializationComplete;

        /// <summary>
        /// The engine's settings have no slot that the last argument fills.
        /// </summary>
        public AppObserver(string appName, string appVersion, string productName, string productVersion, string docPath,
            string osName, string osVersion, string machineId, string machineName, IAppSettings.eOSBitness bitness, int reserved) : base()
        {
            m_appName = appName;
            m_appVersion = appVersion;
            m_productName = productName;
            m_productVersion = productVersion;
            m_docPath = docPath;
            m_osName = osName;
            m_osVersion = osVersion;
            m_machineId = machineId;
            m_machineName = machineName;
            m_bitness = bitness;
            m_initializationComplete = new Subject<IInitializationComplete>();
        }

        /// <summary>
        /// Carries the settings the engine reports at initialization to the Rx subscribers.
        /// </summary>
        private class InitializationComplete : IInitializationComplete
        {
            public IAppSettings Settings { get; set; }
        }

        #endregion

        #region Methods

        public override void handleInitializationCompleteNotification(IAppInitializationCompleteNotification notification)
        {
            // Each notification becomes one OnNext, and its settings are read here before any
            // subscriber runs.
            m_initializationComplete.OnNext(new InitializationComplete { Settings = notification.getAppSettings() });
        }

        public override void handleSettingsChallenge(IAppSettingsChallengeMessage challengeMessage)
        {
            IAppSettings appSettings = challengeMessage.getChallenge().getContentType();
            // With eOSUnknown the architecture is left as the engine set it rather than
            // overwritten.
            if (m_bitness != IAppSettings.eOSBitness.eOSUnknown)
                appSettings.setMachineArchitecture(m_bitness);
            appSettings.setAppName(new SyncString(m_appName));
            appSettings.setAppVersion(new SyncString(m_appVersion));
            appSettings.setProductName(new SyncString(m_productName));
            appSettings.setProductVersion(new SyncString(m_productVersion));
            appSettings.setDocPath(new SyncString(m_docPath));
            appSettings.setOperatingSystemName(new SyncString(m_osName));
            appSettings.setOperatingSystemVersion(new SyncString(m_osVersion));
            appSettings.setMachineId(new SyncString(m_machineId));
            appSettings.setMachineName(new SyncString(m_machineName));
            // Resolving comes last, after every value is set, so the engine goes on with the
            // filled-in settings.
            challengeMessage.getChallenge().resolve();
        }

        /// <summary>
        /// The application keeps no user settings of its own for the engine: the challenge is
        /// resolved with the engine's values.
        /// </summary>
        public override void handleUserSettingsChallenge(IAppUserSettingsChallengeMessage challengeMessage)
        {
            challengeMessage.getChallenge().resolve();
        }

        #endregion

        #region IObservable

        public IDisposable Subscribe(IObserver<IInitializationComplete> observer)
        {
            // Disposing the returned object ends this observer's subscription.
            return m_initializationComplete.Subscribe(observer);
        }

        #endregion
    }
}
