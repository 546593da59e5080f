using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Galsarel.General.UI;
using Galsarel.General;
using Galsarel.General.Utilities;
using Galsarel.Hermes.Interfaces;
using Galsarel.Hermes;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.EventHandlers;
using Galsarel.Notifications;
using Galsarel.Notifications.Interface;
using Galsarel.General.Resources;
using Galsarel.Metadata;
using Galsarel.General.UI.Configuration;
using Galsarel.Direct.CEC;
using Galsarel.General.Interfaces;
using Galsarel.General.Configuration;

using Galsarel.Outlook;
using Galsarel.Diagnostics.Client;

namespace Galsarel.AddIn
{
    public partial class AddIn
    {
        public AddInRibbon Ribbon { get { return m_ribbon; } }

        public const string id = "http://schemas.microsoft.com/mapi/string/{FFF40745-D92F-4C11-9E14-92701F001EB3}/mylongprop";

        public Microsoft.Office.Interop.Outlook.ApplicationEvents m_outlookEvents = null;
        private bool _isExplorerEventsConfigured;
        public AddInRibbon m_ribbon = new AddInRibbon();

        public ContentManagerEventHandlers m_syncEngineCM = new ContentManagerEventHandlers();
        public AddInNotifications m_notification = new AddInNotifications();
        public AddInSyncActions m_syncActions = new AddInSyncActions();
        public AddInSyncConflicts m_syncConflicts = new AddInSyncConflicts();
        public AddInLocalSettings m_localSettings = new AddInLocalSettings();
        private bool _isAddInToStart = true;
        private DateTime m_startTime = DateTime.Now;


        public async void Startup(Microsoft.Office.Interop.Outlook.Application application, Microsoft.Office.Tools.CustomTaskPaneCollection customTaskPaneCollection)
        {
            // When the business switch is off, the add-in does no startup work at all: no events,
            // no sync, no resources.
            if (!Business.SwitchOn)
                return;

            // Start time stamps
            LogTiming();

            // Enable roaming folder homepages
            EnableOutlookRoamingFolderHomepages();

            // Check whether the IS is to be applicable or not.
            HostAddIn.UpdateAddInRuntimeApplicability();
            
            // Setup to support async calls.
            OperationContext.Capture();

            // Hook up ribbon events
            m_ribbon.OnCECLogOffEvent += LogOffPSTManager;
            m_ribbon.OnDownloadAttachmentsClickEvent += OnDownloadAttachmentsClick;
            m_ribbon.OnDownloadAttachmentsEvent += OnDownloadAttachments;

            // Redownload menu
            m_syncConflicts.OnRenamedRedownloadMenuClickEvent += m_syncConflicts.RedownloadMenuActionHandler;
            
            // Initialize
            HostAddIn.Initialize(application);

            // Log timing
            LogTiming();

            // Update configurations before any others to ensure the new switch is loaded.
            Configurations.CheckUpdateConfigurationsLocalSettings();

            // Update identifiers
            IdentityManager.Instance.UpdateEmailIdentifier(Outlook.AccountInfo.UserEmail, Outlook.AccountInfo.UserName);
            IdentityManager.Instance.UpdateMachineIdentifier(Outlook.AccountInfo.MachineName);

            // Log timing
            LogTiming();
            AddInServiceFactory.Instance.Bootstrap(customTaskPaneCollection,m_startTime,LogTiming);
            // Everything after this await uses HermesManager, so the Hermes instance must be
            // created before the sync engine handlers and policy checks are set up. Because the
            // method is async void, any exception after this point is not reported back to the
            // caller.
            await System.Threading.Tasks.Task.WhenAll(AddInServiceFactory.Instance.GetHermesManagerInstanceAsync());
            SyncEngineManager.Instance.Connect();
            m_syncEngineCM.Initialize(AddInServiceFactory.Instance.CheckForValidCECPolicies);

            // Note: this needs to be done before the menu is setup b/c the menu needs
            // to ask the configuration manager whether or not to show the
            // RTF menu item and this relies on GalsarelMappings being set in LocalSettings.
            Configurations.UpdateConfigurationsLocalSettings();

            // These subscriptions come after the Hermes instance is awaited, so credential and
            // login events raised during bootstrap are not handled here.
            Galsarel.Hermes.HermesManager.Instance.CECCredentialsObtained += HermesManager_CECCredentialsObtained;
            Galsarel.Hermes.HermesManager.Instance.PropertyChanged += HermesManager_PropertyChanged;

            //Disable file upload for client sdk.
            if (!AddInServiceFactory.Instance.HermesManager.Client.IsObjectApiEnabled)
                EnableFileDropRelatedFieature(false);

            // Log timing
            LogTiming();

            // Setup the one disk explorer
            try
            {
                // A failure in the WFE setup is logged and does not stop the rest of startup.
                AddInServiceFactory.Instance.DookuManager.LogTrace("# Setup WFE ");
                AddInServiceFactory.Instance.WfeManager.Setup();
            }
            catch (System.Exception ex)
            {
                AddInServiceFactory.Instance.DookuManager.LogError(ex, ex.Message);
            }
            AddInServiceFactory.Instance.DookuManager.LogTrace("# Setup WFE Done");

            // Log timing
            LogTiming();
            if (HostAddIn.Application != null && AddInServiceFactory.Instance.OutlookManager != null)
            {
                Galsarel.Outlook.AccountInfo.RefreshMailAccounts();

                PSTManager.Instance.OnStatusChanged += m_ribbon.ChangeStatus;

                // Send & File files a sent mail when it reaches a watched sent folder.
                Galsarel.Outlook.SendPlusFile.SendPlusFileManager.Instance.InitializeSentItemsMonitor();
            }

            // Ensuring that the off-line synchronization is up but the online are off (at startup) through the sync manager.
            if (Business.SwitchOn && LocalSettings.Instance.SynchronizationAtStartup)
            {
                AddInServiceFactory.Instance.HermesManager.SyncManager.EnableOfflineSynchronizations();
            }
            else
            {
                AddInServiceFactory.Instance.HermesManager.SyncManager.DisableAllSynchronizations();
            }

            // Query whether CEC is enabled or not then either turn SD on or off
            if (AddInServiceFactory.Instance.HermesManager.IsCECEnabled && HostAddIn.Explorers != null)
            {
                if (Business.SwitchOn)
                {
                    // Enable the SD feature
                    AddInServiceFactory.Instance.ShareDraftsHost.TurnOn();
                    AddInServiceFactory.Instance.ShareDraftsHost.TaskPaneManager.UiUpdated += UiService_UiUpdated;
                    AddInServiceFactory.Instance.ShareDraftsHost.TaskPaneManager.PopupSize.SizeUpdated += PopupSize_OnSizeUpdated;
                    InspectorEventHandlers.IsFormRegionFirstPageSent += InspectorEventHandlers_IsFormRegionFirstPageSent;
                }
            }
            // Log timing
            LogTiming();

            // This needs to occur after every configuration variable has been initialized.
            m_localSettings.SetupLocalSettings();

            // Note: this should be after the configuration are updated because
            // an alert is possible, this can trigger datashape requests and
            // the synchronization switch must be known.
            HookupEventHandlers(true);

            // There is a potential race condition with respect to HostAddIn.s_sessionEventHandlers
            // and the background thread in HostAddIn.Initialize. Putting these DoEvents prevents
            // that race condition. To observe the race condition: look at the string culture (via the File/Office Account/View option's menu)
            // immediately after launching Outlook without the DoEvents. String culture should be the same culture
            // as the operating system (unless string culture is overridden). Accounts refreshed by the recent passwords dialog
            // (in Utilities) also seems to illustrate the race condition.
            Application.DoEvents();

            // Culture is set after a DoEvents so the session handlers from HostAddIn.Initialize
            // have settled first. SetupResources and the HTML page settings depend on this
            // culture.
            this.SetStringCulture();

            // Outlook makes no WPF application: the add-in makes it before its first step that
            // needs WPF's dispatcher (the data file's system folders, through the content handlers).
            CreateWpfApplication();

            // The product's data file is set up once the settings it reads (PSTRootName and the
            // home pages) are registered, and before the engine's accounts come in.
            PSTManager.Instance.Initialize(HostAddIn.GetMapiSession(), Path.Combine(AppSettings.WorkingFolder, "Galsarel.pst"));

            LogTiming();

            Application.DoEvents();

            this.SetupResources();

            LogTiming();

            Application.DoEvents();

            HermesManager.Instance.SetSettings();

            HermesManager.Instance.SyncManager.OnQueueActivity += SyncManager_OnQueueActivity;

            Application.DoEvents();

            // Hook up sync delegates
            m_syncActions.OnDownloadFile += HermesManager.Instance.SyncManager.ActionDownloadFile;
            m_syncActions.OnDownloadFolder += HermesManager.Instance.SyncManager.ActionDownloadFolder;
            m_syncActions.OnUploadFile += HermesManager.Instance.SyncManager.ActionUploadFile;
            m_syncActions.OnRedownloadFile += HermesManager.Instance.SyncManager.ActionRedownloadFile;
            m_syncActions.OnRedownloadFolder += HermesManager.Instance.SyncManager.ActionRedownloadFolder;
            m_syncActions.OnRestoreFolder += HermesManager.Instance.SyncManager.ActionRestoreFolder;
            m_syncActions.OnPSTDownloadAll += AddInServiceFactory.Instance.SyncManager.ActionPSTDownloadAll;
            m_syncActions.OnPSTDownloadInbox += AddInServiceFactory.Instance.SyncManager.ActionPSTDownloadAllInbox;
            m_syncActions.OnUpdateStatusBubble += AddInServiceFactory.Instance.PstHandlersManager.UpdateStatusBubble;
            
            // Hook up sync delegates
            m_syncConflicts.OnResolveConflicts += new AddInSyncConflicts.ResolveConflictHandler(HermesManager.Instance.SyncManager.ActionResolveConflicts);

            HermesManager.Instance.UiManager.SyncActions = m_syncActions;
            HermesManager.Instance.UiManager.SyncConflicts = m_syncConflicts;
            HermesManager.Instance.SetupNotificationManager();
            m_notification.SetupSyncPanel();
            m_notification.SetupAlertDialog();

            Application.DoEvents();

            LogTiming();

            // Turn off alerts as needed:
            if (!LocalSettings.Instance.ServerAlertsEnabled || !AddInServiceFactory.Instance.HermesManager.IsCECEnabled)
            {
                HermesManager.Instance.CecNotificationsDisable();
            }

            LogTiming();

            //Power pack version details
            AddInServiceFactory.Instance.PowerPackConfigurationManager.GetPowerPackConfigurationDetails();

            //Apply Fonts for HTML mails
            var globalSettings = AddInServiceFactory.Instance.PowerPackConfigurationManager.GlobalSettings;
            if (globalSettings.HtmlEmailFormatFontStyle)
                ShareDrafts.ShareDrafts.ApplyFontFormatForHtmlMails(globalSettings.HtmlEmailFontFamily, globalSettings.HtmlEmailFontSize, globalSettings.HtmlEmailFontColour);

            //SharepointHostCheck during addInStartUp
            RetryControl(5, AddInServiceFactory.Instance.SharePointManager.UpdateSharePointMachineSettings);
            SyncEngineEventHandlers.UpdateSharepointHostnameWhitelist();

            //Start DyanmicIcon Service
            var libraryService = AddInServiceFactory.Instance.LibraryFactory.GetWebLibraryService();
            if (libraryService?.IsEngage2013 == true)
            {
                // The icon service runs on a background task. Its callbacks marshal to the
                // dispatcher because the folder picker and attachment status are UI objects.
                Task.Factory.StartNew(async () => await DynamicIconManager.StartIconService(node => 
                AddInServiceFactory.Instance.Dispatcher.Invoke(() => AddInServiceFactory.Instance.ShareDraftsHost.FolderPickerDialog?.LoadLibrariesAsync(node)),
                 () => AddInServiceFactory.Instance.Dispatcher.Invoke(() => AddInServiceFactory.Instance.AttachmentManager?.RefreshSyncStatus(Outlook.SelectedItems, Outlook.SelectedMailtItems))));
            }

            // Sign in, then load the accounts and streams the observers mirror into the content tree.
            await SyncEngineManager.Instance.Startup();
            SyncEngineManager.Instance.GetAccounts();
            SyncEngineManager.Instance.GetStreams();

            var restClient = AddInServiceFactory.Instance.HermesManager.RESTClient;
            // Capability and subscription status are fetched before the library service instances
            // are invalidated, so the instances rebuilt afterwards can see the new values.
            await restClient.RestClient.GetCapability();
            await restClient.RestClient.GetEngageSubscriptionStatus();

            AddInServiceFactory.Instance.LibraryFactory.InvalidateLibraryServiceInstances();
        }

        private void EnableOutlookRoamingFolderHomepages()
        {

            using (Microsoft.Win32.RegistryKey outlookRegHive = Microsoft.Win32.Registry.CurrentUser)
            {
                try
                {
                    // A version string that is not numeric is logged below and does not stop Startup.
                    int outlookMajorVersion = int.Parse(EnvironmentInfo.OutlookMajorVersion);
                    // The registry path uses the Outlook major version plus ".0". For example,
                    // version 16 gives SOFTWARE\Microsoft\Office\16.0\Outlook\Security.
                    string keyLocation = "SOFTWARE\\Microsoft\\Office\\" + outlookMajorVersion.ToString() + ".0" + "\\Outlook\\Security";
                    using (Microsoft.Win32.RegistryKey securityKey = outlookRegHive.CreateSubKey(keyLocation))
                    {
                        object result = securityKey.GetValue("EnableRoamingFolderHomepages");
                        // The value is written only when it is missing or not 1, which avoids a
                        // registry write and a log entry on every start.
                        if (result == null || Convert.ToInt32(result) != 1)
                        {
                            securityKey.SetValue("EnableRoamingFolderHomepages", 1, Microsoft.Win32.RegistryValueKind.DWord);
                            LoggingManager.Instance.Info("EnableRoamingFolderHomepages set in registry.");
                        }
                        securityKey.Close();
                    }
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Error(ex, "Could not EnableRoamingFolderHomepages in registry.");
                }
            }
        }

        /// <summary>
        /// Set Galsarel AddIn with HKCU registry to enable even in safe mode
        /// Available for Outlook 2013-SP1 or greater versions
        /// Reference - https://support-addins.microsoft.com/s/article/Enable-Outlook-COM-add-ins-disabled-by-Outlook?language=en_US
        /// </summary>
        private  void SetToAlwaysEnableOutlookAddIn()
        {
            Task.Run(() => {
                var majorVersion = int.Parse(EnvironmentInfo.OutlookMajorVersion);
                // The DoNotDisableAddinList key only applies from major version 15 on, so older
                // versions are skipped.
                if (majorVersion < 15)
                {
                    return;
                }
                using (Microsoft.Win32.RegistryKey outlookRegHive = Microsoft.Win32.Registry.CurrentUser)
                {
                    try
                    {
                        // Any registry failure is ignored, and the work runs on the thread pool so
                        // startup does not wait for it.
                        string keyLocation = $"SOFTWARE\\Microsoft\\Office\\{majorVersion}.0\\Outlook\\Resiliency\\DoNotDisableAddinList";
                        using (Microsoft.Win32.RegistryKey key = outlookRegHive.CreateSubKey(keyLocation))
                        {
                            key.SetValue("Engage.OutlookAddIn", 1, Microsoft.Win32.RegistryValueKind.DWord);
                            key.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            });

        }

        /// <summary>
        /// Logging of timings
        /// </summary>
        private void LogTiming()
        {
            // This resets the reference time, so each timing entry measures from the previous
            // call.
            m_startTime = DateTime.Now;
            LogTiming("Galsarel Addin startup starts");
        }

        /// <summary>
        /// Timing
        /// </summary>
        /// <param name="msg"></param>
        private void LogTiming(string msg)
        {
        }

        private void HermesManager_CECCredentialsObtained(object sender, Dictionary<string, string> e)
        {
            UpdateCECPolicySettings(e);
            IdentityManager.Instance.RefreshConsoleIdentifiers(LocalSettings.Instance["EngageUrl"].Value, Galsarel.Hermes.HermesManager.Instance.CcsAuthenticationTokens);
        }

        /// <summary>
        /// Sets all local settings provided by CEC to have a IsCECPolicy value of false.
        /// </summary>
        private static void ResetCECPolicyFlag()
        {
            // ToArray takes a snapshot, so UpdateSetting can change the collection while this loop
            // runs. Names starting with "Encrypted_" keep their current flag.
            foreach (Galsarel.General.Configuration.DSLocalSettings.LocalSettingRow cecSetting in LocalSettings.Instance.Settings.LocalSetting.ToArray())
            {
                try
                {
                    if (cecSetting != null && !string.IsNullOrEmpty(cecSetting.Name) && !cecSetting.Name.StartsWith("Encrypted_"))
                    {
                        // This rewrites the current value with the policy flag cleared and keeps
                        // the editable status from EditableLocalSettings.
                        LocalSettings.Instance.UpdateSetting(cecSetting.Name, cecSetting.Value, false, EditableLocalSettings.settings.ContainsKey(cecSetting.Name));
                    }
                }
                catch (Exception ex)
                {
                    LoggingManager.Instance.Debug(ex, "Unable to reset the CEC policy plag on a local setting. ");
                }
            }
        }

        /// <summary>
        /// Sets the local settings provided by CEC policy.
        /// </summary>
        public static void UpdateCECPolicySettings(Dictionary<string, string> cookiesDict)
        {
            // The old root name is captured before any policy is applied so that a rename can be
            // detected afterwards.
            string oldRootName = LocalSettings.Instance["PSTRootName"].Value;
            CECDirect.Instance.AuthCookies = cookiesDict;
            CECConfig policy = CECDirect.Instance.Configuration;
            // Flags are cleared before the null check. If CEC is unreachable, every setting
            // therefore ends up marked as not coming from policy.
            ResetCECPolicyFlag();
            if (policy == null)
            {
                LoggingManager.Instance.Info("Unable to connect to CEC to retrieve policy information.");
                return;
            }

            // A policy with several values writes the same setting name once per value, so the
            // last value wins.
            foreach (CECPolicy p in policy.policies)
            {
                foreach (CECValue v in p.values)
                {
                    // Update existing local setting.
                    if (LocalSettings.Instance.Exists(p.name))
                    {
                        // Typed values are parsed with the invariant culture. A value that does not
                        // parse as its declared type throws, and the policies after it are not
                        // applied.
                        if (v.dataType == null)
                        {
                            LocalSettings.Instance.UpdateSetting(p.name, v.value, true, false);
                        }
                        else
                        {
                            switch (v.dataType.ToLowerInvariant())
                            {
                                case "datetime":
                                    DateTime valueDateTime = DateTime.Parse(v.value, System.Globalization.CultureInfo.InvariantCulture);
                                    LocalSettings.Instance.UpdateSetting(p.name, valueDateTime, true, false);
                                    break;

                                case "number":
                                    double valueNumber = double.Parse(v.value, System.Globalization.CultureInfo.InvariantCulture);
                                    LocalSettings.Instance.UpdateSetting(p.name, valueNumber, true, false);
                                    break;

                                case "boolean":
                                    Boolean valueBool = Boolean.Parse(v.value);
                                    LocalSettings.Instance.UpdateSetting(p.name, valueBool, true, false);
                                    break;

                                default:
                                    LocalSettings.Instance.UpdateSetting(p.name, v.value, true, false);
                                    break;
                            }
                        }
                    }
                    // Add new local setting.
                    else
                    {
                        if (v.dataType == null)
                        {
                            LocalSettings.Instance.AddSetting(p.name, "CEC", v.value, p.displayName, false);
                        }
                        else
                        {
                            switch (v.dataType.ToLowerInvariant())
                            {
                                case "datetime":
                                    DateTime valueDateTime = DateTime.Parse(v.value, System.Globalization.CultureInfo.InvariantCulture);
                                    LocalSettings.Instance.AddSetting(p.name, "CEC", valueDateTime, p.displayName, false);
                                    break;

                                case "number":
                                    double valueNumber = double.Parse(v.value, System.Globalization.CultureInfo.InvariantCulture);
                                    LocalSettings.Instance.AddSetting(p.name, "CEC", valueNumber, p.displayName, false);
                                    break;

                                case "boolean":
                                    Boolean valueBool = Boolean.Parse(v.value);
                                    LocalSettings.Instance.AddSetting(p.name, "CEC", valueBool, p.displayName, false);
                                    break;

                                default:
                                    LocalSettings.Instance.AddSetting(p.name, "CEC", v.value, p.displayName, false);
                                    break;
                            }
                        }
                    }
                }
            }

            // A changed root name forces the PST store to be detached and reattached, so Outlook
            // shows the new folder name.
            if (oldRootName != LocalSettings.Instance["PSTRootName"].Value)
            {
                PSTManager.Instance.UpdateRootFolderName();
                PSTManager.Instance.DetachPST();
                PSTManager.Instance.AttachPST();
            }
        }

        private void HermesManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCECLoggedIn")
            {
                CheckCECLoginStatus();
            }
        }

        private void CheckCECLoginStatus()
        {
            // Login attaches the PST and logout detaches it. In both cases the ribbon is
            // invalidated so button states follow the login state.
            if (Galsarel.Hermes.HermesManager.Instance.IsCECLoggedIn)
            {
                LoggingManager.Instance.Info(!string.IsNullOrEmpty(AppSettings.SharePointAdministratorUrl) ? "Logged in" : "Logged into CEC");
                PSTManager.Instance.AttachPST();
                m_ribbon.InvalidateRibbonItems();
            }
            else
            {
                LoggingManager.Instance.Info(!string.IsNullOrEmpty(AppSettings.SharePointAdministratorUrl) ? "Logged out" : "Logged out of CEC");
                PSTManager.Instance.DetachPST();
                m_ribbon.InvalidateRibbonItems();
            }

            //check for the syncstate for the existing items in the inbox
            if (AddInServiceFactory.Instance.HermesManager.IsCECLoggedIn)
                RecentMessageViewControl.RecentMessageViewControlInstance?.RefreshList(LibraryViewType.ConsoleLibraries);
        }

        public void CheckUploadMode()
        {
            string localSettingsMode = LocalSettings.Value("UploadMode", null);
            // Any value other than "Move" or "CopyAsPdf", including a missing one, falls back to
            // Copy.
            UploadModeType uploadMode = localSettingsMode == "Move"
                   ? UploadModeType.Move : localSettingsMode == "CopyAsPdf"
                   ? UploadModeType.CopyAsPdf : UploadModeType.Copy;
            this.m_ribbon.SetUploadMode(uploadMode);
        }

        /// <summary>
        /// Sets the culture associated with the UI strings.
        /// </summary>
        private void SetStringCulture()
        {
            // Allow the string culture to be overriden via a local setting. If a string
            // culture is set in local settings at addin startup, use the associated culture
            // for the UI strings.
            string cultureName = LocalSettings.Value("ApplicationCulture", string.Empty);
            // An invalid culture name is logged and ignored. AppStrings and HtmlPageManager then
            // keep their previous culture rather than falling back to the UI culture.
            if (!string.IsNullOrEmpty(cultureName))
            {
                LoggingManager.Instance.Info(string.Format("The string culture is overriden via local setting to \"{0}\".", cultureName));
                try
                {
                    AppStrings.Culture = new System.Globalization.CultureInfo(cultureName);
                    HtmlPageManager.Instance.Culture = new System.Globalization.CultureInfo(cultureName);
                }
                catch (Exception)
                {
                    LoggingManager.Instance.Warn(
                        string.Format("Unable to set the string culture to \"{0}\".", cultureName));
                }
            }
            // Otherwise, set the culture used to the culture associated with the current thread
            else
            {
                AppStrings.Culture = System.Globalization.CultureInfo.CurrentUICulture;
                HtmlPageManager.Instance.Culture = System.Globalization.CultureInfo.CurrentUICulture;
            }

            //Setup the html page local settings (specific to culture).
            m_localSettings.SetupHtmlPageLocalSettings();
        }

        /// <summary>
        /// Create a text file with the content of the resource
        /// </summary>
        /// <param name="fileContent"></param>
        /// <param name="filePath"></param>
        private void BuildTextFile(string fileContent, string filePath)
        {
            try
            {
                // Passing false overwrites any existing file, so the pages on disk always match
                // the embedded resources. A write failure is logged and the remaining files are
                // still attempted.
                using (StreamWriter s = new StreamWriter(filePath, false))
                {
                    s.Write(fileContent);
                }
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(ex, "Cannot setup HTML resource. ");
            }
        }

        /// <summary>
        /// Write any embedded resources to disk.
        /// Note this happens in a separate thread.
        /// </summary>
        private void SetupResources()
        {
            // Load the resources in another thread with a 100ms delay
            Task.Delay(100).ContinueWith(_ =>
            {
                string outlookHtmlFolder = Path.Combine(Path.Combine(AppSettings.WorkingFolder, "resources"), "outlookHtml");
                string rootFolderPath = Path.Combine(outlookHtmlFolder, "Root");
                string siteFolderPath = Path.Combine(outlookHtmlFolder, "Site");


                if (!Directory.Exists(rootFolderPath))
                {
                    Directory.CreateDirectory(rootFolderPath);
                }

                if (!Directory.Exists(siteFolderPath))
                {
                    Directory.CreateDirectory(siteFolderPath);
                }

                // Create/update the HTML files
                this.BuildTextFile(Galsarel.General.Resources.HtmlPages.Root, Path.Combine(rootFolderPath, "Root.html"));
                this.BuildTextFile(Galsarel.General.Resources.HtmlPages.Site, Path.Combine(siteFolderPath, "Site.html"));

                // Create/update the french localized HTML files
                this.BuildTextFile(Galsarel.General.Resources.HtmlPages.Root_fr, Path.Combine(rootFolderPath, "Root-fr.html"));
                this.BuildTextFile(Galsarel.General.Resources.HtmlPages.Site_fr, Path.Combine(siteFolderPath, "Site-fr.html"));

                // Create/update the image files
                string imagesFolder = Path.Combine(outlookHtmlFolder, "images");

                if (!Directory.Exists(imagesFolder))
                {
                    Directory.CreateDirectory(imagesFolder);
                }

                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/galsarel-logo.png", Path.Combine(imagesFolder, "galsarel-logo.png"));
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/you-are-here.png", Path.Combine(imagesFolder, "you-are-here.png"));
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/folder-view.png", Path.Combine(imagesFolder, "folder-view.png"));
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/sync-pane.png", Path.Combine(imagesFolder, "sync-pane.png"));
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/ribbon.png", Path.Combine(imagesFolder, "ribbon.png"));

                // Create/update the french images files
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/you-are-here-fr.png", Path.Combine(imagesFolder, "you-are-here-fr.png"));
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/folder-view-fr.png", Path.Combine(imagesFolder, "folder-view-fr.png"));
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/sync-pane-fr.png", Path.Combine(imagesFolder, "sync-pane-fr.png"));
                ImageResources.CreateImageFileFromEmbeddedResource("HTML/images/ribbon-fr.png", Path.Combine(imagesFolder, "ribbon-fr.png"));
            });
        }

        public void SetParentWindowHandle()
        {
            // This work runs on a background task, so callers return before the handles and
            // layouts are applied.
            Task.Factory.StartNew(() => {
                if (Business.SwitchOn)
                {
                    AddInServiceFactory.Instance.WebLibrarySetHandles();
                }
                // If we ground to a halt disabling all our layouts, applying OLK 
                // customized layouts now let's us escape
                AddInServiceFactory.Instance.ApplyCustomLayouts();
                AddInServiceFactory.Instance.HermesManager.QuarantineManager.GetSyncQuarantineState();
            });
        }


        public void HookupEventHandlers(bool track)
        {
            // Hook up application events
            ApplicationEventHandlers applicationHandlers = new ApplicationEventHandlers(HostAddIn.Application);
            applicationHandlers.Name = "AddIn_Application";
            SessionEventHandlers sessionHandlers = new SessionEventHandlers(HostAddIn.GetMapiSession());
            sessionHandlers.Name = "AddIn_Session";

            // Hook up inspector events for opened inspectors
            foreach (Microsoft.Office.Interop.Outlook.Inspector inspector in HostAddIn.Inspectors)
            {
                InspectorEventHandlers iE = new InspectorEventHandlers(inspector);
                iE.Name = "AddIn_Inspector";
            }

            // Hook up explorer events for opened explorers
            foreach (Microsoft.Office.Interop.Outlook.Explorer exp in HostAddIn.Explorers)
            {
                ExplorerEventHandlers eE = new ExplorerEventHandlers(exp);
                eE.Name = "AddIn_Explorer";
                eE.AlertNotification += m_notification.ShowAlertTile_Handler;
            }
            // The data file's alerts go to the alert dialog too.
            PSTManager.Instance.AlertNotification += m_notification.ShowAlertTile_Handler;
            // Tracking is switched on after all existing windows have their handlers attached.
            HostAddIn.TrackEvents = track;
        }
        /// <summary>
        /// Creates new inspector eventhandlers when a new inspector is created
        /// </summary>
        /// <param name="inspector"></param>
        private void Inspectors_NewInspector(Microsoft.Office.Interop.Outlook.Inspector inspector)
        {
            // This is the same setup that HookupEventHandlers applies to inspectors that are
            // already open.
            InspectorEventHandlers iE = new InspectorEventHandlers(inspector);
            iE.Name = "AddIn_Inspector";
        }

        /// <summary>
        ///  Creates new explorer eventhandlers when a new explorer is created
        /// </summary>
        /// <param name="explorer"></param>
        private void Explorers_NewExplorer(Microsoft.Office.Interop.Outlook.Explorer explorer)
        {
            ExplorerEventHandlers eE = new ExplorerEventHandlers(explorer);
            eE.Name = "AddIn_Explorer";
        }

        /// <summary>
        ///  Selection change handler (SyncEngine)
        /// </summary>
        public void SelectionChangeHandler()
        {
            m_ribbon.OnSelectionChanged();
        }

        
        /// <summary>
        /// Folder switches handler.
        /// </summary>
        public void FolderSwitch_Handler()
        {
            m_ribbon.OnFolderSwitch();
        }
    }
}
