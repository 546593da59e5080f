using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.Hermes;
using Galsarel.Outlook.Interfaces;
using Microsoft.Office.Tools;

namespace Galsarel.AddIn
{
    /// <summary>
    /// The business switch the start-up is gated on (AddIn.Startup, ExplorerActivated). Nothing
    /// in the product turns it off, so it is on.
    /// </summary>
    public static class Business
    {
        public static bool SwitchOn { get { return true; } }
    }

    /// <summary>The categories the add-in's local settings are filed under.</summary>
    public static class SettingsCategory
    {
        public const string EngageServer = "EngageServer";
        public const string Diagnostics = "Diagnostics";
        public const string Settings = "Settings";
        public const string Logging = "Logging";
        public const string Private = "Private";
        public const string SyncEngine = "SyncEngine";
        public const string LogCategoryFilter = "LogCategoryFilter";
    }

    /// <summary>Store ids of the add-in's fixed content items (the PST's system folders).</summary>
    public static class FixedContentIDs
    {
        /// <summary>The Streams system folder.</summary>
        public const int CollaborationList = (int)Galsarel.General.Interfaces.SpecialItemId.StreamsFolder;
    }

    /// <summary>Names of local settings read by more than one part of the add-in.</summary>
    public static class FixedSettingKeys
    {
        public const string FavoritesHomePage = "FavoritesHomePage";
    }

    /// <summary>Start-up's capture of its (UI) thread for async calls.</summary>
    public static class OperationContext
    {
        /// <summary>
        /// Gives the thread a WinForms synchronization context when it has none, as an add-in's
        /// start thread in Outlook has none, so that awaits in Startup continue on this thread.
        /// </summary>
        public static void Capture()
        {
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
        }
    }

    /// <summary>
    /// Brings the configuration settings into LocalSettings at start-up; the product has no
    /// configuration source besides LocalSettings itself, so they are loaded and saved.
    /// </summary>
    public static class Configurations
    {
        public static void CheckUpdateConfigurationsLocalSettings()
        {
            LocalSettings.Instance.LoadSettings();
        }

        public static void UpdateConfigurationsLocalSettings()
        {
            LocalSettings.Instance.SaveSettings();
        }
    }

    /// <summary>The folder-home-page HTML files written by SetupResources, in the UI culture.</summary>
    public class HtmlPageManager
    {
        public static HtmlPageManager Instance { get; } = new HtmlPageManager();

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>The path of page "Root" or "Site", the French one where the culture is French.</summary>
        public string GetHtmlPath(string page)
        {
            string suffix = Culture.TwoLetterISOLanguageName == "fr" ? "-fr" : "";
            return Path.Combine(AppSettings.WorkingFolder, "resources", "outlookHtml", page, page + suffix + ".html");
        }
    }

    /// <summary>
    /// The add-in's services, created at start-up (Bootstrap) and reached from everywhere. The
    /// sub-services with no code in the product (share drafts, web folder explorer, power pack,
    /// libraries, SharePoint machine settings, attachments) do nothing beyond what their callers
    /// show.
    /// </summary>
    public class AddInServiceFactory
    {
        public static AddInServiceFactory Instance { get; } = new AddInServiceFactory();

        public Dispatcher Dispatcher { get; private set; }
        public HermesManager HermesManager { get; private set; }
        public OutlookManager OutlookManager { get; } = new OutlookManager();
        public DookuManager DookuManager { get; } = new DookuManager();
        public WfeManager WfeManager { get; } = new WfeManager();
        public Galsarel.ShareDrafts.ShareDraftsHost ShareDraftsHost { get; } = new Galsarel.ShareDrafts.ShareDraftsHost();
        public AddInSyncManager SyncManager { get; } = new AddInSyncManager();
        public PstHandlersManager PstHandlersManager { get; } = new PstHandlersManager();
        public PowerPackConfigurationManager PowerPackConfigurationManager { get; } = new PowerPackConfigurationManager();
        public SharePointManager SharePointManager { get; } = new SharePointManager();
        public LibraryFactory LibraryFactory { get; } = new LibraryFactory();
        public AttachmentManager AttachmentManager { get; } = new AttachmentManager();

        public void Bootstrap(CustomTaskPaneCollection customTaskPanes, DateTime startTime, Action logTiming)
        {
            Dispatcher = HostAddIn.Dispatcher;
            Galsarel.Notifications.NotificationManager.Instance.TaskPanes = customTaskPanes;
            logTiming();
        }

        /// <summary>
        /// Starts the sync engine (HermesManager.Instance) away from the UI thread; its account
        /// observer is handed the caller's context (Startup's: Outlook's UI thread) to deliver on.
        /// </summary>
        public Task GetHermesManagerInstanceAsync()
        {
            var uiContext = SynchronizationContext.Current;
            return Task.Run(() =>
            {
                HermesManager = HermesManager.Instance;
                HermesManager.AccountObserver.UIContext = uiContext;
            });
        }

        /// <summary>Whether the content server's policies are in force: they are when a content server is set up.</summary>
        public bool CheckForValidCECPolicies()
        {
            return HermesManager != null && HermesManager.IsCECEnabled;
        }

        /// <summary>Sets the window handles the add-in's windows take as their owner: Outlook's active explorer window.</summary>
        public void WebLibrarySetHandles()
        {
            IntPtr handle;
            ((Microsoft.VisualStudio.OLE.Interop.IOleWindow)HostAddIn.ActiveExplorer).GetWindow(out handle);
            HermesManager.Instance.ParentWindowHandle = handle;
        }

        public void ApplyCustomLayouts() { }
    }

    /// <summary>The add-in's view of Outlook: its mail account and the current selection.</summary>
    public class OutlookManager
    {
        public Galsarel.Outlook.AccountInfo AccountInfo { get; } = new Galsarel.Outlook.AccountInfo();

        public List<object> SelectedItems { get { return Selected(item => true); } }

        public List<object> SelectedMailtItems { get { return Selected(item => item is Microsoft.Office.Interop.Outlook.MailItem); } }

        private static List<object> Selected(Func<object, bool> keep)
        {
            var items = new List<object>();
            var explorer = HostAddIn.ActiveExplorer;
            if (explorer != null)
                foreach (object item in explorer.Selection)
                    if (keep(item))
                        items.Add(item);
            return items;
        }
    }

    /// <summary>Trace and error logging of the add-in's services, into the product log.</summary>
    public class DookuManager
    {
        public void LogTrace(string message) { LoggingManager.Instance.Info(message); }
        public void LogError(Exception ex, string message) { LoggingManager.Instance.Error(ex, message); }
    }

    public class WfeManager
    {
        public void Setup() { }
    }

    /// <summary>The PST download actions of the add-in's sync actions.</summary>
    public class AddInSyncManager
    {
        public void ActionPSTDownloadAll(object sender, EventArgs e) { }
        public void ActionPSTDownloadAllInbox(object sender, EventArgs e) { }
    }

    public class PstHandlersManager
    {
        public void UpdateStatusBubble(object sender, EventArgs e) { }
    }

    public class PowerPackConfigurationManager
    {
        public PowerPackGlobalSettings GlobalSettings { get; } = new PowerPackGlobalSettings();
        public void GetPowerPackConfigurationDetails() { }
    }

    /// <summary>Font settings for HTML mails; off unless set.</summary>
    public class PowerPackGlobalSettings
    {
        public bool HtmlEmailFormatFontStyle { get; set; }
        public string HtmlEmailFontFamily { get; set; }
        public string HtmlEmailFontSize { get; set; }
        public string HtmlEmailFontColour { get; set; }
    }

    public class SharePointManager
    {
        public void UpdateSharePointMachineSettings() { }
    }

    public class LibraryFactory
    {
        public WebLibraryService GetWebLibraryService() { return null; }
        public void InvalidateLibraryServiceInstances() { }
    }

    public class WebLibraryService
    {
        public bool IsEngage2013 { get; set; }
    }

    public class AttachmentManager
    {
        public void RefreshSyncStatus(List<object> selectedItems, List<object> selectedMailItems) { }
    }

    public enum LibraryViewType { ConsoleLibraries }

    /// <summary>The list of recent messages with their libraries' sync state; no such view is in the product, so there is none to refresh.</summary>
    public class RecentMessageViewControl
    {
        public static RecentMessageViewControl RecentMessageViewControlInstance { get; set; }
        public void RefreshList(LibraryViewType viewType) { }
    }

    public static class SyncEngineEventHandlers
    {
        public static void UpdateSharepointHostnameWhitelist() { }
    }

    public static class DynamicIconManager
    {
        public static Task StartIconService(Action<object> loadLibraries, Action refreshSyncStatus) { return Task.FromResult(0); }
    }
}

namespace Galsarel.ShareDrafts
{
    /// <summary>Share drafts: no code of it is in the product; it offers its task pane's events.</summary>
    public class ShareDraftsHost
    {
        public TaskPaneManager TaskPaneManager { get; } = new TaskPaneManager();
        public FolderPickerDialog FolderPickerDialog { get; set; }
        public void TurnOn() { }
    }

    public class TaskPaneManager
    {
        public event EventHandler UiUpdated;
        public PopupSize PopupSize { get; } = new PopupSize();
    }

    public class PopupSize
    {
        public event EventHandler SizeUpdated;
    }

    public class FolderPickerDialog
    {
        public Task LoadLibrariesAsync(object node) { return Task.FromResult(0); }
    }

    public static class ShareDrafts
    {
        public static void ApplyFontFormatForHtmlMails(string fontFamily, string fontSize, string fontColour) { }
    }
}
