/*
 * Relays the client's configuration transform and web identity notifications to C# events. The
 * transform handlers stop at once during HermesManager shutdown; otherwise they log, run the base
 * handler, then raise their event. The web identity handler only forwards its event.
 */
using System;
using ZenvoLin;
using Galsarel.General.Interfaces;
using Galsarel.Diagnostics.Client;

namespace Galsarel.Hermes
{
    public class ConfigurationObserver : ZenvoLin.Client.ConfigurationObserver
    {
        public ConfigurationObserver()
        {
        }

        public event EventHandler<IHermesTransformStartedNotification> HermesTransformStartNotification;
        /// <summary>
        /// The base handler runs before subscribers, so they see its effects already applied.
        /// </summary>
        public override void handleHermesTransformStartNotification(IHermesTransformStartedNotification startNotification)
        {
            if (HermesManager.Instance.IsShuttingDown)
            {
                return;
            }

            LoggingManager.Instance.Debug(DebugTags.COMCATCH, "*** handleHermesTransformStartNotification");

            base.handleHermesTransformStartNotification(startNotification);

            if (this.HermesTransformStartNotification != null)
            {
                HermesTransformStartNotification(this, startNotification);
            }
        }

        public event EventHandler<IHermesTransformCompleteNotification> HermesTransformCompleteNotification;
        /// <summary>
        /// Same order as the start handler. Completion is not reported to subscribers if shutdown
        /// has begun.
        /// </summary>
        public override void handleHermesTransformCompleteNotification(IHermesTransformCompleteNotification completeNotification)
        {
            if (HermesManager.Instance.IsShuttingDown)
            {
                return;
            }

            LoggingManager.Instance.Debug(DebugTags.COMCATCH, "*** handleHermesTransformCompleteNotification");

            base.handleHermesTransformCompleteNotification(completeNotification);

            if (this.HermesTransformCompleteNotification != null)
            {
                HermesTransformCompleteNotification(this, completeNotification);
            }
        }


        public event EventHandler<IHermesWebIdentityNotification> WebIdentityNotification;
        /// <summary>
        /// There is no shutdown check, logging or base call here: the notification is forwarded as
        /// is whenever a subscriber exists.
        /// </summary>
        public override void handleWebIdentityNotification(IHermesWebIdentityNotification notification)
        {
            if (this.WebIdentityNotification != null)
            {
                WebIdentityNotification(this, notification);
            }
        }
    }
}
