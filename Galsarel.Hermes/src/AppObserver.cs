/*
 * Connects the application to the ZenvoLin client's app lifecycle and fills in the client's
 * settings when it asks for them. The constructor passes the app, product and environment details
 * to the base class and also keeps them in its own properties. handleSettingsChallenge later
 * copies those properties into the challenged settings. Each notification handler follows the same
 * order: skip everything if HermesManager reports shutdown, log, run the base or manager step,
 * then raise the matching C# event for subscribers.
 */
using System;
using ZenvoLin;
using Galsarel.General.Utilities;
using Galsarel.General.Interfaces;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Configuration;

namespace Galsarel.Hermes
{
    public class AppObserver : ZenvoLin.Client.AppObserver
    {
        /// <summary>
        /// Used only when the HermesProxy local setting exists but is empty; it is wrapped in a
        /// host-cached proxy configuration instead of an explicit proxy URL.
        /// </summary>
        private readonly DotNetProxyConfiguration m_proxyConfig = new DotNetProxyConfiguration();
        /// <summary>
        /// The same EnvironmentInfo values go to the base constructor and into this object's
        /// properties. handleSettingsChallenge reads only the properties, so changing a property
        /// after construction changes what is sent there. The bitness argument is 64-bit when
        /// Is64BitOs is true and 32-bit otherwise.
        /// </summary>
        public AppObserver(string appName, string appVersion, string docPath) : base(
            appName, 
            appVersion, 
            "Galsarel Engage",
            EnvironmentInfo.EngageVersion,
            docPath, 
            EnvironmentInfo.FriendlyOsName, 
            EnvironmentInfo.OsVersion, 
            EnvironmentInfo.MachineId,
            EnvironmentInfo.MachineName,
            (EnvironmentInfo.Is64BitOs) ? IAppSettings.eOSBitness.eOSTarget64Bit : IAppSettings.eOSBitness.eOSTarget32Bit,
            -1)
        {
            AppName = appName;
            AppVersion = appVersion;
            DocPath = docPath;

            // This is never eOSUnknown here, so the architecture check in handleSettingsChallenge
            // passes unless a caller later assigns eOSUnknown.
            MachineArchitecture = (EnvironmentInfo.Is64BitOs) ? IAppSettings.eOSBitness.eOSTarget64Bit : IAppSettings.eOSBitness.eOSTarget32Bit;
            MachineID = EnvironmentInfo.MachineId;
            MachineName = EnvironmentInfo.MachineName;
            OperatingSystemName = EnvironmentInfo.FriendlyOsName;
            OperatingSystemVersion = EnvironmentInfo.OsVersion;
            ProductName = "Galsarel Engage";
            ProductVersion = EnvironmentInfo.EngageVersion;
            // An empty ResPath makes handleSettingsChallenge skip setResPath; a non-empty value
            // must be assigned after construction for it to be sent.
            ResPath = "";

            LoggingManager.Instance.Info(string.Format("PST and DB path:{0}; Machine Architecture:{1}; Operating System Name:{2}; Operating System Version:{3}"
                ,DocPath, MachineArchitecture, OperatingSystemName, OperatingSystemVersion));
        }
        #region properties
        /// <summary>
        /// AppName, AppVersion and DocPath are fixed by the constructor, while the properties below
        /// have public setters and can be overridden before a settings challenge arrives.
        /// </summary>
        public string AppName
        {
            get;
            private set;
        }
        public string AppVersion
        {
            get;
            private set;
        }
        public string DocPath
        {
            get;
            private set;
        }


        public IAppSettings.eOSBitness MachineArchitecture { get; set; }

        public string MachineID { get; set; }

        public string MachineName { get; set; }

        public string OperatingSystemName { get; set; }

        public string OperatingSystemVersion { get; set; }

        public string ProductName { get; set; }

        public string ProductVersion { get; set; }

        public string ResPath { get; set; }

        public string Proxy { get; set; }

        #endregion
        #region Notifications
        /// <summary>
        /// InitializationComplete notification delegate.
        /// </summary>
        public event EventHandler<IAppInitializationCompleteNotification> InitializationCompleteNotification;
        /// <summary>
        /// Unlike the other handlers, this one does not call the base handler. It records
        /// completion in HermesManager before subscribers hear of it, so they see the manager
        /// already marked complete.
        /// </summary>
        public override void handleInitializationCompleteNotification(IAppInitializationCompleteNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
            {
                return;
            }

            LoggingManager.Instance.Debug(DebugTags.COM, "*** handleInitializationCompleteNotification");

            HermesManager.Instance.MarkInitializationComplete();

            if (this.InitializationCompleteNotification != null)
            {
                InitializationCompleteNotification(this, e);
            }
        }
        /// <summary>
        /// InitializationFailed notification delegate.
        /// </summary>
        public event EventHandler<IAppInitializationFailedNotification> InitializationFailedNotification;
        /// <summary>
        /// Nothing runs during shutdown, not even the base handler. Otherwise the base handler runs
        /// before subscribers are told of the failure.
        /// </summary>
        public override void handleInitializationFailedNotification(IAppInitializationFailedNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
            {
                return;
            }

            LoggingManager.Instance.Debug(DebugTags.COM, "*** handleInitializationFailedNotification");

            base.handleInitializationFailedNotification(e);

            if (this.InitializationFailedNotification != null)
            {
                InitializationFailedNotification(this, e);
            }
        }

        /// <summary>
        /// SettingsChallenge delegate
        /// </summary>
        public event EventHandler<IAppSettingsChallengeMessage> SettingsChallenge;
        /// <summary>
        /// Answers the client's settings challenge by writing app and machine details into the
        /// challenged settings object and then resolving it. Any exception is logged at Info level
        /// and swallowed. If one occurs before resolve, the challenge stays unresolved and
        /// SettingsChallenge is not raised.
        /// </summary>
        public override void handleSettingsChallenge(IAppSettingsChallengeMessage e)
        {
            try{
                if (HermesManager.Instance.IsShuttingDown)
                {
                    return;
                }
            

            LoggingManager.Instance.Debug(DebugTags.COM, "*** handleSettingsChallenge");


            // Every setter below writes into this object, which belongs to the challenge, so the
            // values take effect when that same challenge is resolved.
            IAppSettings appSettings = e.getChallenge().getContentType();

                if (MachineArchitecture != IAppSettings.eOSBitness.eOSUnknown)
                {
                    appSettings.setMachineArchitecture(MachineArchitecture);
                }

                appSettings.setAppName(new SyncString(AppName));
                appSettings.setAppVersion(new SyncString(AppVersion));
                appSettings.setDocPath(new SyncString(DocPath));
                // The key is always taken from EnvironmentInfo.SystemIdentifier, not from a
                // property, so it cannot be overridden on this observer.
                appSettings.setKeyBase64(new SyncString(EnvironmentInfo.SystemIdentifier));

                // There are three cases: with no HermesProxy setting, no proxy is set. A non-empty
                // value is sent as the proxy URL. A present but empty value falls back to the
                // host-cached configuration built from m_proxyConfig.
                if (LocalSettings.Instance.Exists(LocalSettingID.HermesProxy))
                {
                    string proxy = LocalSettings.Value(LocalSettingID.HermesProxy);
                    if (proxy != null && !string.IsNullOrEmpty(proxy))
                    {
                        appSettings.setWebProxyUrl(new SyncString(proxy));
                    }
                    else
                    {
                        appSettings.setWebProxyConfiguration(StandardProxyConfigurations.CreateHostCachedConfiguration(m_proxyConfig));
                    }
                }

                // Optional fields are sent only when non-empty. For example, a null or ""
                // MachineName leaves whatever the settings object already held.
                if (!string.IsNullOrEmpty(MachineID))
                {
                    appSettings.setMachineId(new SyncString(MachineID));
                }
                if (!string.IsNullOrEmpty(MachineName))
                {
                    appSettings.setMachineName(new SyncString(MachineName));
                }
                if (!string.IsNullOrEmpty(OperatingSystemName))
                {
                    appSettings.setOperatingSystemName(new SyncString(OperatingSystemName));
                }
                if (!string.IsNullOrEmpty(OperatingSystemVersion))
                {
                    appSettings.setOperatingSystemVersion(new SyncString(OperatingSystemVersion));
                }
                if (!string.IsNullOrEmpty(ProductName))
                {
                    appSettings.setProductName(new SyncString(ProductName));
                }
                if (!string.IsNullOrEmpty(ProductVersion))
                {
                    appSettings.setProductVersion(new SyncString(ProductVersion));
                }
                if (!string.IsNullOrEmpty(ResPath))
                {
                    appSettings.setResPath(new SyncString(ResPath));
                }



                string desc = e.getDescription().std_str();

                // Resolve comes after every field is written, and before subscribers are notified,
                // so handlers of SettingsChallenge see an already answered challenge.
                e.getChallenge().resolve();

                if (this.SettingsChallenge != null)
                {
                    SettingsChallenge(this, e);
                }


            }
            catch(System.Exception ex)
            {
                LoggingManager.Instance.Info("AppObserver::handleSettingsChallenge", "Message:" + ex.Message + "\n",
                   "Source:" + ex.Source + "\n",
                   "StackTrace:" + ex.StackTrace + "\n");
            }
        }

        /// <summary>
        /// SettingsNotification delegate.
        /// </summary>
        public event EventHandler<IAppSettingsNotification> SettingsNotification;
        /// <summary>
        /// Follows the common order: shutdown check, debug log, base handler, then the
        /// SettingsNotification event.
        /// </summary>
        public override void handleSettingsNotification(IAppSettingsNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
            {
                return;
            }

            LoggingManager.Instance.Debug(DebugTags.COM, "*** handleSettingsNotification");

            base.handleSettingsNotification(e);

            if (this.SettingsNotification != null)
            {
                SettingsNotification(this, e);
            }
        }

        /// <summary>
        /// SettingsErrorNotification delegate
        /// </summary>
        public event EventHandler<IAppSettingsErrorNotification> SettingsErrorNotification;
        /// <summary>
        /// Same order as the other handlers. Error notifications are dropped entirely once shutdown
        /// has begun.
        /// </summary>
        public override void handleSettingsErrorNotification(IAppSettingsErrorNotification e)
        {
            if (HermesManager.Instance.IsShuttingDown)
            {
                return;
            }

            LoggingManager.Instance.Debug(DebugTags.COM, "*** handleSettingsErrorNotification");

            base.handleSettingsErrorNotification(e);

            if (this.SettingsErrorNotification != null)
            {
                SettingsErrorNotification(this, e);
            }
        }

        /// <summary>
        /// UserSettingsChallenge delegate.
        /// </summary>
        public event EventHandler<IAppUserSettingsChallengeMessage> UserSettingsChallenge;
        /// <summary>
        /// This handler has no shutdown check, so it logs, runs the base handler and raises
        /// UserSettingsChallenge even while HermesManager reports shutting down.
        /// </summary>
        public override void handleUserSettingsChallenge(IAppUserSettingsChallengeMessage e)
        {
            LoggingManager.Instance.Debug(DebugTags.COM, "*** handleUserSettingsChallenge");

            base.handleUserSettingsChallenge(e);

            if (this.UserSettingsChallenge != null)
            {
                this.UserSettingsChallenge(this, e);
            }
        }

        #endregion
    }
}
