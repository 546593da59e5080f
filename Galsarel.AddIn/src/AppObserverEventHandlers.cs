/*
 * Connects the add-in to the Hermes application observer. Connect attaches six handlers to
 * AppObserver events on the HermesManager singleton, and Disconnect detaches the same six. Each
 * handler writes a debug line under the diagnostics tag naming its event. The
 * initialization-complete handler also reads the settings from its message and asks HermesManager
 * to refresh the CCS authentication tokens.
 */
#region Using Directives

using System.Windows.Threading;

using Galsarel.Diagnostics.Client;
using Galsarel.Hermes;
using ZenvoLin;
using Galsarel.General.Interfaces;
using Galsarel.General;
using Galsarel.General.Configuration;

#endregion

namespace Galsarel.AddIn
{
    public class AppObserverEventHandlers : ObserverEventHandlers
    {
        #region ObserverEventHandlers Implementations
        /// <summary>
        /// Handlers are attached by method group, so calling Connect twice without a Disconnect in
        /// between attaches each handler twice, and every event is then logged and handled twice.
        /// </summary>
        public override void Connect()
        {
            HermesManager.Instance.AppObserver.InitializationCompleteNotification += AppObserver_InitializationCompleteNotification;
            HermesManager.Instance.AppObserver.InitializationFailedNotification += AppObserver_InitializationFailedNotification;
            HermesManager.Instance.AppObserver.SettingsChallenge += AppObserver_SettingsChallenge;
            HermesManager.Instance.AppObserver.SettingsErrorNotification += AppObserver_SettingsErrorNotification;
            HermesManager.Instance.AppObserver.SettingsNotification += AppObserver_SettingsNotification;
            HermesManager.Instance.AppObserver.UserSettingsChallenge += AppObserver_UserSettingsChallenge;
        }

        /// <summary>
        /// Delegates built from the same instance method compare equal, so each removal here undoes
        /// one subscription made by this instance's Connect; a Disconnect with no earlier Connect
        /// leaves the events unchanged.
        /// </summary>
        public override void Disconnect()
        {
            HermesManager.Instance.AppObserver.InitializationCompleteNotification -= AppObserver_InitializationCompleteNotification;
            HermesManager.Instance.AppObserver.InitializationFailedNotification -= AppObserver_InitializationFailedNotification;
            HermesManager.Instance.AppObserver.SettingsChallenge -= AppObserver_SettingsChallenge;
            HermesManager.Instance.AppObserver.SettingsErrorNotification -= AppObserver_SettingsErrorNotification;
            HermesManager.Instance.AppObserver.SettingsNotification -= AppObserver_SettingsNotification;
            HermesManager.Instance.AppObserver.UserSettingsChallenge -= AppObserver_UserSettingsChallenge;
        }
        #endregion

        #region AppObserver Events

        /// <summary>
        /// The challenge and notification handlers from here down to the failure handler only log;
        /// none of them reads its message argument.
        /// </summary>
        private void AppObserver_UserSettingsChallenge(object sender, IAppUserSettingsChallengeMessage e)
        {
            LoggingManager.Instance.Debug(DebugTags.DIAGNOSTICS, "AppObserver_UserSettingsChallenge");
        }

        private void AppObserver_SettingsNotification(object sender, IAppSettingsNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.DIAGNOSTICS, "AppObserver_SettingsNotification");
        }

        private void AppObserver_SettingsErrorNotification(object sender, IAppSettingsErrorNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.DIAGNOSTICS, "AppObserver_SettingsErrorNotification");
        }

        private void AppObserver_SettingsChallenge(object sender, IAppSettingsChallengeMessage e)
        {
            LoggingManager.Instance.Debug(DebugTags.DIAGNOSTICS, "AppObserver_SettingsChallenge");
        }

        private void AppObserver_InitializationFailedNotification(object sender, IAppInitializationFailedNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.DIAGNOSTICS, "AppObserver_InitializationFailedNotification");
        }

        /// <summary>
        /// The settings are read from the message before the token refresh, so the refresh happens
        /// only after the debug entry and the settings call have run.
        /// </summary>
        private void AppObserver_InitializationCompleteNotification(object sender, IAppInitializationCompleteNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.DIAGNOSTICS, "AppObserver_InitializationCompleteNotification");
            var settings = e.getAppSettings(); 


            HermesManager.Instance.RefreshCcsAuthenticationTokens();
        }
        #endregion
    }
}
