/*
 * Shared app services handed to view models. These are the IHermes instance and its observers, the
 * behavior consultant and the sync logger. It also provides factories for delayed actions, the
 * task queue and analytics, and toast messages through ShowToast and the OnShowToastRequested
 * event.
 */
using System;
using ZenvoLin;
using ZenvoLin.Client;
using Engage.Contracts.Reporting;

namespace Engage.ViewModels
{
    public interface IAppContext
    {
        event EventHandler<string> OnShowToastRequested;

        IHermes Hermes { get; }

        AccountObserver AccountObserver { get; }
        AppObserver AppObserver { get; }
        ItemsObserver ItemsObserver { get; }
        SyncObserver SyncObserver { get; }
        ItemStreamsObserver ItemStreamsObserver { get; }
        ConfigurationObserver ConfigurationObserver { get; }

        IBehaviorConsultant BehaviorConsultant { get; }
        ISyncLogger SyncLogger { get; }

        IDelayedAction CreateDelayedAction();
        IQueue GetQueue();
        IAnalyticsHandler GetAnalyticsHandler();
        void ShowToast(string message);
    }
}
