/*
 * Reacts to Hermes configuration events. When a transform completes, it chooses between a one-time
 * legacy configuration migration and a server configuration update. Connect and Disconnect attach
 * and detach three handlers on the HermesManager ConfigurationObserver. The transform-complete
 * handler refreshes the CCS tokens and checks the ConfigurationMigrationComplete local setting and
 * the MigrationBehavior app setting. It then records the migration as complete and starts exactly
 * one of the two SyncEngineManager jobs. The start and web-identity handlers only log.
 */
#region Using Directives

using System;

using Galsarel.Diagnostics.Client;
using Galsarel.Hermes;
using ZenvoLin;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Configuration;

#endregion

namespace Galsarel.AddIn
{
    public class ConfigurationObserverEventHandlers : ObserverEventHandlers
    {

        #region ObserverEventHandlers Implementations
        public override void Connect()
        {
            HermesManager.Instance.ConfigurationObserver.HermesTransformCompleteNotification += ConfigurationObserver_HermesTransformCompleteNotification;
            HermesManager.Instance.ConfigurationObserver.HermesTransformStartNotification += ConfigurationObserver_HermesTransformStartNotification;
            HermesManager.Instance.ConfigurationObserver.WebIdentityNotification += ConfigurationObserver_WebIdentityNotification;
        }

        public override void Disconnect()
        {
            HermesManager.Instance.ConfigurationObserver.HermesTransformCompleteNotification -= ConfigurationObserver_HermesTransformCompleteNotification;
            HermesManager.Instance.ConfigurationObserver.HermesTransformStartNotification -= ConfigurationObserver_HermesTransformStartNotification;
            HermesManager.Instance.ConfigurationObserver.WebIdentityNotification -= ConfigurationObserver_WebIdentityNotification;
        }
        #endregion
        #region ConfigurationObserver Events

        private void ConfigurationObserver_HermesTransformCompleteNotification(object sender, IHermesTransformCompleteNotification hermesTransformCompleteNotification)
        {
            LoggingManager.Instance.Debug(DebugTags.CONFIGURATION, "ConfigurationObserver_HermesTransformCompleteNotification");
            // Tokens are refreshed before either migration or update is started.
            HermesManager.Instance.RefreshCcsAuthenticationTokens();

            // The flags lead to three outcomes. If the setting is absent and MigrationBehavior is
            // "1", the setting is written and the update runs. If the setting is absent and
            // MigrationBehavior has any other value, StartConfigurationMigration runs and the
            // update is skipped. If the setting is already true, only the update runs.
            bool isOKFlagToCheckOnMigrationComplete = false;
            bool isOKFlagToCheckOnRetrieveAllServerConfigration = true;
            // A null result is taken to mean first start, before the setting was ever stored.
            // MigrationBehavior is consulted only in that case, and Trim lets " 1 " still match.
            if (LocalSettings.Value<bool>("ConfigurationMigrationComplete", null) == null)  // check for first start
            {
                if (AppSettings.MigrationBehavior.Trim() == "1")
                {
                    isOKFlagToCheckOnMigrationComplete = true; 
                }
            }

            // The setting is written as true before migration is started, so any later transform
            // completion skips this block and goes to the update path.
            if (!LocalSettings.Value<bool>("ConfigurationMigrationComplete", false))
            {
                // Ok, write that we've been here and completed our configuration migration.
                LocalSettings.Instance.AddOrUpdate("ConfigurationMigrationComplete", "Migration",
                                      true, true, false, "Migration of configuration from previous versions of Email Manager has been completed. No further attempts will be made to migrate legacy data.", false);

                if (!isOKFlagToCheckOnMigrationComplete)
                {
                    isOKFlagToCheckOnRetrieveAllServerConfigration = false;

                    // Perform migration.
                    SyncEngineManager.Instance.StartConfigurationMigration();
                }
            }

            // This stays true on every completion except the one that has just started a
            // migration.
            if (isOKFlagToCheckOnRetrieveAllServerConfigration)
            {
                SyncEngineManager.Instance.StartConfigurationMigrationUpdate();
            }
        }

        /// <summary>
        /// This handler only logs the start of a transform; all follow-up work waits for the
        /// complete notification.
        /// </summary>
        private void ConfigurationObserver_HermesTransformStartNotification(object sender, IHermesTransformStartedNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CONFIGURATION, "ConfigurationObserver_HermesTransformStartNotification");
        }

        private void ConfigurationObserver_WebIdentityNotification(object sender, IHermesWebIdentityNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CONFIGURATION, "ConfigurationObserver_WebIdentityNotification");
        }
        #endregion
    }
}
