using System;
using System.Threading;
using System.Windows.Threading;
using Galsarel.Outlook;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Configuration;
using Galsarel.General.Messenger;
using Galsarel.General.Interfaces;
using Galsarel.Hermes;
using Galsarel.Outlook.Interfaces;

namespace Galsarel.AddIn
{
    /// <summary>
    /// What the host calls besides Startup (the first explorer's activation, shutdown) and the
    /// handlers Startup attaches.
    /// </summary>
    public partial class AddIn
    {
        /// <summary>
        /// The explorer's folder switch and selection change (its event handlers broadcast them)
        /// reach the add-in's handlers; a navigation names the ribbon control to ask again. They
        /// are taken one after another on the dispatcher of the constructing thread (Outlook's UI
        /// thread), as the ribbon's are.
        /// </summary>
        public AddIn()
        {
            ViewMessenger.Register(ViewTarget.OutlookRibbon, ExplorerChanged, Dispatcher.CurrentDispatcher, ViewMessage.FolderSwitchedHandler, ViewMessage.ItemSelectionChanged, ViewMessage.NavigationAction);
        }

        private void ExplorerChanged(object sender, ViewMessageEventArgs e)
        {
            if (e.Message == ViewMessage.FolderSwitchedHandler)
                FolderSwitch_Handler();
            else if (e.Message == ViewMessage.ItemSelectionChanged)
                SelectionChangeHandler();
            else if (e.Data is string controlId)
                ((Galsarel.Outlook.Ribbon)m_ribbon.Ribbon).InvalidateControlID(controlId);
        }

        /// <summary>The add-in's view of Outlook (mail account, selection).</summary>
        public OutlookManager Outlook { get { return AddInServiceFactory.Instance.OutlookManager; } }

        /// <summary>
        /// An explorer was activated: the first time after start-up, the window handles and the
        /// upload mode are set and new explorers and inspectors get their handlers. Like Startup,
        /// nothing is done while the business switch is off.
        /// </summary>
        public void ExplorerActivated()
        {
            if (!Business.SwitchOn || _isExplorerEventsConfigured)
                return;
            _isExplorerEventsConfigured = true;
            SetParentWindowHandle();
            CheckUploadMode();
            HostAddIn.Explorers.NewExplorer += Explorers_NewExplorer;
            HostAddIn.Inspectors.NewInspector += Inspectors_NewInspector;
        }

        /// <summary>
        /// Outlook is closing: everything is told, the engine's observers are released and the
        /// engine stopped, the ribbon is released, and the settings are saved.
        /// </summary>
        public void Shutdown()
        {
            HostAddIn.IsShuttingDown = true;
            ViewMessenger.IsShuttingDown = true;
            ViewMessenger.BroadcastAndWait(ViewMessage.ApplicationExited);
            if (AddInServiceFactory.Instance.HermesManager != null)
            {
                AddInServiceFactory.Instance.HermesManager.IsShuttingDown = true;
                SyncEngineManager.Instance.Shutdown();
                AddInServiceFactory.Instance.HermesManager.Shutdown();
            }
            m_ribbon.ReleaseRibbon();
            LocalSettings.Instance.SaveSettings();
        }

        /// <summary>
        /// Makes the WPF application that the add-in's windows and its calls to WPF's dispatcher
        /// (Application.Current) need, on Outlook's UI thread, unless there is one. As an add-in's,
        /// it ends only when shut down explicitly, not when its last window closes.
        /// </summary>
        private static void CreateWpfApplication()
        {
            if (System.Windows.Application.Current == null)
                new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
        }

        /// <summary>Signed out of the content server: the product PST is detached.</summary>
        private void LogOffPSTManager(object sender, EventArgs e)
        {
            PSTManager.Instance.DetachPST();
        }

        private void OnDownloadAttachmentsClick(object sender, EventArgs e)
        {
            LoggingManager.Instance.Info("Download attachments clicked.");
        }

        private void OnDownloadAttachments(object sender, EventArgs e)
        {
            LoggingManager.Instance.Info("Download attachments.");
        }

        private void UiService_UiUpdated(object sender, EventArgs e)
        {
            m_ribbon.InvalidateRibbonItems();
        }

        private void PopupSize_OnSizeUpdated(object sender, EventArgs e)
        {
            m_ribbon.InvalidateRibbonItems();
        }

        private void InspectorEventHandlers_IsFormRegionFirstPageSent(object sender, EventArgs e)
        {
            m_ribbon.InvalidateRibbonItems();
        }

        private void SyncManager_OnQueueActivity(object sender, EventArgs e)
        {
            LoggingManager.Instance.Debug(DebugTags.Sync, "Sync action queued.");
        }

        /// <summary>Files dropped onto synced folders: no code of it is in the product, so there is nothing to turn off.</summary>
        private void EnableFileDropRelatedFieature(bool enable)
        {
        }

        /// <summary>Runs the action, trying again (one second apart) until it succeeds or has failed the given number of times.</summary>
        private void RetryControl(int attempts, Action action)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(ex, "Attempt {0} of {1} failed.", attempt, attempts);
                    if (attempt >= attempts)
                        return;
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
