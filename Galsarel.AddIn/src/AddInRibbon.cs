/*
 * Connects the product's Outlook ribbon to the sync, upload, search and notification managers. The
 * constructor builds the ribbon, registers with ViewMessenger so view messages reach
 * MessageReceived, and AttachRibbon subscribes the ribbon's click events to handlers here or on
 * manager singletons. ReleaseRibbon removes those same subscriptions. Most handlers check the type
 * of the SyncEventArgs payload, log a usage gesture, then hand the work to HermesManager or
 * SyncEngineManager. Ribbon state is refreshed by invalidating controls when the selection, folder
 * or status changes, and the location search resets the site's cookies before it opens a modal
 * search pane.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.Direct.Hermes;
using Galsarel.Direct.SharePoint;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Configuration;
using Galsarel.General.Configuration.UI;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Galsarel.General.Resources;
using Galsarel.General.UI.Classes;
using Galsarel.General.UI.Views;
using Galsarel.Hermes;
using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces;
using Galsarel.Notifications.Interfaces.Enums;
using Galsarel.Outlook;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.SendPlusFile;
using Galsarel.Outlook.Transfers;
using Galsarel.Outlook.Upload;
using ZenvoLin;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Galsarel.Outlook.UI;
using Galsarel.Outlook.Interfaces;
using System.Linq.Expressions;
using System.Web;
using Galsarel.Metadata;
namespace Galsarel.AddIn
{
    //===========================================================================
    public class AddInRibbon
    {
        /// <summary>
        /// The wrapped ribbon, created once in the constructor. It is exposed to the Office host
        /// through the Ribbon property, and every handler subscription and invalidation call goes
        /// through it.
        /// </summary>
        private Galsarel.Outlook.Ribbon m_ribbon;

        public event EventHandler OnCECLogOffEvent;
        public event EventHandler OnDownloadAttachmentsClickEvent;
        public event EventHandler OnDownloadAttachmentsEvent;

        /// <summary>
        /// Creates the Outlook ribbon, takes the view messages handled below and attaches the
        /// ribbon's events to their handlers.
        /// </summary>
        public AddInRibbon()
        {
            m_ribbon = new Galsarel.Outlook.Ribbon();
            // The eight messages listed here are exactly the eight cases in MessageReceived's
            // switch. A new case needs its message added to this list too.
            ViewMessenger.Register(ViewTarget.OutlookRibbon, MessageReceived, ViewMessage.FiltersChanged, ViewMessage.SelectedNoteUrgencyChanged,
                ViewMessage.SelectedUploadModeChanged, ViewMessage.InvalidateRibbonControl, ViewMessage.NoConnectionError,
                ViewMessage.LocationPickerDefaultViewChanged, ViewMessage.LocationPickerRefreshFiltersNode, ViewMessage.SearchForLocations);
            // Must run after m_ribbon is assigned, because AttachRibbon subscribes to events on
            // that instance.
            AttachRibbon(SyncEngineManager.Instance);
        }

        /// <summary>The product PST was attached or detached: the ribbon's buttons follow.</summary>
        public void ChangeStatus(object sender, EventArgs e)
        {
            // Invalidates both the mail items and the general items, so the ribbon re-queries
            // their state after the store change.
            InvalidateRibbonItems();
        }

        //-----------------------------------------------------------------------
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            // Each case checks the runtime type of e.Data before using it. A payload of the wrong
            // type is ignored without any log entry.
            switch (e.Message)
            {
                case ViewMessage.FiltersChanged:
                    m_ribbon.InvalidateRibbonItemsForUpload();
                    break;

                case ViewMessage.SelectedNoteUrgencyChanged:
                    // The value passes through the NoteUrgency property into the ribbon; no copy
                    // is kept in this class.
                    if (e.Data is NoteUrgency)
                    { NoteUrgency = (NoteUrgency)e.Data; }
                    break;

                case ViewMessage.SelectedUploadModeChanged:
                    if (e.Data is string)
                    {
                        var uploadMode = e.Data as string;
                        // Only the three literal strings are recognized; any other text leaves the
                        // upload mode unchanged.
                        switch (uploadMode)
                        {
                            case "Move":
                                // Returning early when the mode is already set means the upload
                                // controls are invalidated only on a real change. Copy and
                                // CopyAsPdf follow the same pattern.
                                if (UploadManager.Instance.UploadMode == UploadModeType.Move)
                                    break;
                                UploadManager.Instance.UploadMode = UploadModeType.Move;
                                m_ribbon.InvalidateRibbonItemsForUpload();
                                break;

                            case "Copy":
                                if (UploadManager.Instance.UploadMode == UploadModeType.Copy)
                                    break;
                                UploadManager.Instance.UploadMode = UploadModeType.Copy;
                                m_ribbon.InvalidateRibbonItemsForUpload();
                                break;

                            case "CopyAsPdf":
                                if (UploadManager.Instance.UploadMode == UploadModeType.CopyAsPdf)
                                    break;
                                UploadManager.Instance.UploadMode = UploadModeType.CopyAsPdf;
                                m_ribbon.InvalidateRibbonItemsForUpload();
                                break;
                        }
                    }
                    break;

                case ViewMessage.InvalidateRibbonControl:
                    if (e.Data is string)
                    {
                        var controlId = e.Data as string;
                        // Forwards a sender-chosen control id, so any view can refresh a single
                        // ribbon control without holding a reference to the ribbon.
                        m_ribbon.InvalidateControlID(controlId);
                    }
                    break;
                case ViewMessage.NoConnectionError:
                    // Builds an error tile and shows it in the History pane rather than in a modal
                    // dialog.
                    var tile = Dialogs.ErrorMessageDialog(Strings.Title_NoConnection, AppStrings.Format("Label_NoCecConnection"));
                    NotificationManager.Instance.ShowPaneWithTile(Notifications.Interfaces.PaneType.History, tile);
                    break;

                case ViewMessage.LocationPickerDefaultViewChanged:
                    if (e.Data is string)
                    {
                        // The payload is "nodeId<TAB>viewId"; for example "42\t7" gives node 42
                        // and view 7. Any other field count is ignored. Convert.ToInt32 throws
                        // FormatException on non-numeric text, and that is not caught in this
                        // case.
                        var args = e.Data.ToString().Split('\t');
                        if (args.Length == 2)
                        {
                            var nodeID = Convert.ToInt32(args[0]);
                            var viewID = Convert.ToInt32(args[1]);
                            // Order: the default view is stored, the node is marked as navigated,
                            // and then the folder contents are refreshed with that view.
                            HermesManager.Instance.SetApplicationDefaultViewIdForItem(nodeID, viewID);
                            HermesManager.Instance.MarkNodeNavigated(nodeID);
                            SyncEngineManager.Instance.RefreshFolderContents(nodeID);
                        }
                    }
                    break;

                case ViewMessage.LocationPickerRefreshFiltersNode:
                    if (e.Data is string)
                    {
                        // Starts at -1 so the error log shows -1 when parsing fails before an id
                        // is known.
                        var nodeId = -1;
                        try
                        {
                            // Parsing and the sync start are inside the try, so a non-numeric id
                            // or a failing sync start is logged instead of thrown.
                            nodeId = Convert.ToInt32(e.Data.ToString());
                            HermesManager.Instance.MarkNodeNavigated(nodeId);
                            SyncEngineManager.Instance.StartSyncingItem(nodeId, false);
                        }
                        catch (System.Exception ex)
                        {
                            LoggingManager.Instance.Error(ex, "Unable to start a refresh of a node in the location picker. ID = {0}. ", nodeId);
                        }
                    }
                    break;

                case ViewMessage.SearchForLocations:
                    if (e.Data is SearchForLocationsArgs)
                    {
                        var args = e.Data as SearchForLocationsArgs;
                        // ParentWindow becomes the owner of the search pane opened by
                        // SearchForLocation.
                        SearchForLocation(args.ItemId, args.ParentWindow);
                    }
                    break;
            }
        }

        #region Ribbon Property, Attach and Release Methods
        /// <summary>
        /// Hands the inner ribbon to the Office host as its IRibbonExtensibility, the object the
        /// host asks for ribbon markup and callbacks.
        /// </summary>
        public IRibbonExtensibility Ribbon
        {
            get { return m_ribbon; }
        }

        /// <summary>
        /// C# events accept duplicate subscriptions, so calling this twice without ReleaseRibbon in
        /// between would run each handler twice per click. Copy Attachment and Copy Button share
        /// one UploadManager handler.
        /// </summary>
        public void AttachRibbon(SyncEngineManager syncEngine)
        {
            m_ribbon.SyncAllOnClick += Ribbon_SyncAllClick;
            m_ribbon.SyncAccountOnClick += Ribbon_SyncAccountClick;
            m_ribbon.SyncItemOnClick += Ribbon_SyncItemClick;
            m_ribbon.RefreshContentsOnClick += Ribbon_RefreshContentsClick;
            m_ribbon.ViewInBrowserOnClick += Ribbon_ViewInBrowserClick;
            m_ribbon.RemoveAccountOnClick += Ribbon_RemoveAccountClick;
            m_ribbon.CopyLinkToClipboardOnClick += Ribbon_CopyLinkToClipboardClick;
            m_ribbon.CopyAttachmentOnClick += UploadManager.Instance.CopyFiles_EventHandler;
            m_ribbon.CopyButtonOnClick += UploadManager.Instance.CopyFiles_EventHandler;
            m_ribbon.AddSitesClick += SyncEngineManager.Instance.AddSites_Handler;
            m_ribbon.ExportSitesOnClick += ExportSitesClick;
            m_ribbon.SendPlusFileOnClick += SendPlusFileManager.Instance.SendPlusFileFiles_EventHandler;
            m_ribbon.LocalSettingsOnClick += LocalSettingsClick;
            m_ribbon.SendLinkByMailOnClick += Ribbon_SendLinkByMailClick;
            m_ribbon.AddNewStreamClick += Ribbon_AddNewStreamClick;
            m_ribbon.RemoveStreamClick += Ribbon_RemoveStreamClick;
        }

        /// <summary>
        /// Must remove exactly what AttachRibbon adds. A handler added there needs its matching
        /// removal here, or it stays attached to the ribbon.
        /// </summary>
        public void ReleaseRibbon()
        {
            m_ribbon.SyncAllOnClick -= Ribbon_SyncAllClick;
            m_ribbon.SyncAccountOnClick -= Ribbon_SyncAccountClick;
            m_ribbon.SyncItemOnClick -= Ribbon_SyncItemClick;
            m_ribbon.RefreshContentsOnClick -= Ribbon_RefreshContentsClick;
            m_ribbon.ViewInBrowserOnClick -= Ribbon_ViewInBrowserClick;
            m_ribbon.RemoveAccountOnClick -= Ribbon_RemoveAccountClick;
            m_ribbon.CopyLinkToClipboardOnClick -= Ribbon_CopyLinkToClipboardClick;
            m_ribbon.CopyAttachmentOnClick -= UploadManager.Instance.CopyFiles_EventHandler;
            m_ribbon.CopyButtonOnClick -= UploadManager.Instance.CopyFiles_EventHandler;
            m_ribbon.AddSitesClick -= SyncEngineManager.Instance.AddSites_Handler;
            m_ribbon.ExportSitesOnClick -= ExportSitesClick;
            m_ribbon.SendPlusFileOnClick -= SendPlusFileManager.Instance.SendPlusFileFiles_EventHandler;
            m_ribbon.LocalSettingsOnClick -= LocalSettingsClick;
            m_ribbon.SendLinkByMailOnClick -= Ribbon_SendLinkByMailClick;
            m_ribbon.AddNewStreamClick -= Ribbon_AddNewStreamClick;
            m_ribbon.RemoveStreamClick -= Ribbon_RemoveStreamClick;
        }
        #endregion

        #region Notification Ui
        /// <summary>
        /// Pure pass-through to the ribbon, which holds the value.
        /// </summary>
        public NoteUrgency NoteUrgency
        {
            get { return m_ribbon.NoteUrgency; }
            set { m_ribbon.NoteUrgency = value; }
        }
        #endregion

        #region Start a dialog for the local settings
        private void LocalSettingsClick(object sender, EventArgs e)
        {
            // LSEditor is shown modally. ShowDialog returns a nullable bool, and only an explicit
            // true applies the changed settings.
            Window window = new LSEditor();
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var result = window.ShowDialog();
            if (result.HasValue && result.Value)
            {
                // Reads VerboseLogging with a default of false and pushes it to the Hermes log
                // callback, so the change takes effect without a restart.
                var verboseLogging = LocalSettings.Value<bool>("VerboseLogging", false);
                HermesManager.Instance.SetLogCallbackVerbosity(verboseLogging);
            }
        }
        #endregion

        #region Site Export/Import
        //---------------------------------------------------------------------------
        private void ExportSitesClick(object sender, EventArgs e)
        {
            // The using block disposes the WinForms dialog. It starts in the user's Documents
            // folder with the file name "Sites" and adds the .xml extension when none is typed.
            using (var dialog = new System.Windows.Forms.SaveFileDialog())
            {
                dialog.CheckPathExists = true;
                dialog.OverwritePrompt = true;
                dialog.Title = Strings.Caption_ExportSiteConfig;
                dialog.Filter = Strings.Filter_XMLFiles;
                dialog.DefaultExt = "xml";
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                dialog.FileName = "Sites";

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Export runs only when the user confirms with OK; Cancel writes nothing.
                    Configuration.SiteExport.ExportSites(dialog.FileName);
                }
            }
        }
        #endregion

        #region Search for Item in Active Explorer
        //---------------------------------------------------------------------------
        private void SearchForLocation(int itemId, Window parentWindow)
        {
            // Stays null when the account has no root item, which skips the search pane further
            // down.
            string siteUrl = null;
            string currentFolderAccountType = "SharePoint/CurrentFolder";
            // An unknown id returns at once, before any login or sync side effects.
            var item = HermesManager.Instance.LoadItemById(itemId);
            if (item == null)
                return;
            // When Searching for Locations, undefer login for that account if it's currently deferred, because the user has intent to go to Enterprise Search
            HermesManager.Instance.UndeferLogin(item.getAccount());
            var accountField = ((ContentManager.Instance[item.getAccount().getId()][StorageTypes.ItemStore]) as Galsarel.Hermes.Interfaces.ISyncEngineItem).StoreItem.Field;
            SyncEventArgs args = new SyncEventArgs()
            {
                SyncEntity = item
            };
            String folderUrl = "";
            //if the subsite is not given sync
            //it should be preferrable because the root site is being synced by default
            //and synced the folder or library you want to sync
            Ribbon_SyncItemClick(this, args);
            if (item != null)
            {

                String displayName = item.getDisplayName().std_str();
                // The item's own page URL becomes folderUrl; the account's root item supplies
                // siteUrl, which is the context the search opens in.
                folderUrl = HermesManager.Instance.GetFolderWebPageUrl(item);

                // Open Enterprise Search in the context of the rootweb                       

                var rootItem = HermesManager.Instance.GetRootItemForAccount(item.getAccount());
                if (rootItem != null)
                {
                    siteUrl = HermesManager.Instance.GetFolderWebPageUrl(rootItem);
                }


                // We have to reset the cookie to avoid the Mixed Mode Authentication page when there is an exception then had to click on yes/Continue because the cookie was not reset and throwing error and redirecting to this screen.
                ResetCookieForSite(siteUrl);

                // The pane opens only when a root site URL was found.
                if (!string.IsNullOrEmpty(siteUrl))
                {
                    LiteSite selectedSite = null;
                    // A preselected location is built only when the folder has a page URL.
                    // Otherwise selectedSite stays null and the pane opens with nothing selected.
                    if (!string.IsNullOrEmpty(folderUrl))
                    {
                        selectedSite = new LiteSite()
                        {
                            ServiceUrl = siteUrl,
                            LocationUrl = folderUrl,
                            DisplayName = displayName,
                            ItemId = itemId,
                            Type = currentFolderAccountType
                        };
                    }

                    // Starts with an empty site list; the folder URL and the optional preselection
                    // seed the view model.
                    SearchViewModel siteSearchViewModel = new SearchViewModel(SearchActionContext.UploadItem, folderUrl, new List<LiteSite>(), selectedSite);
                    var sitesPane = new SearchPane(SearchActionContext.UploadItem);
                    sitesPane.DataContext = siteSearchViewModel;
                    sitesPane.AccountId = rootItem.getId();
                    sitesPane.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    // Owner is set so the modal pane sits over the caller's window, and the
                    // owner's Topmost is turned off so the pane can appear above it.
                    sitesPane.Owner = parentWindow;
                    sitesPane.Owner.Topmost = false;

                    sitesPane.ShowDialog();
                    // After the dialog closes, the owner link is cleared and the view model, which
                    // this method created and owns, is disposed.
                    sitesPane.Owner = null;
                    siteSearchViewModel.Dispose();
                }
            }
        }
        #endregion

        #region Ribbon Event Handler Methods
        //---------------------------------------------------------------------------
        private void Ribbon_SyncAllClick(object sender, EventArgs e)
        {
            // Syncs everything when the last login failed or when AllowSyncAll is on (default
            // true). Example: LastLoginStatus true and AllowSyncAll false leads to the account
            // picker instead.
            if (!HermesManager.Instance.LastLoginStatus || LocalSettings.Value<bool>("AllowSyncAll", true))
            {
                //Gesture:  Sync All Accounts
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SyncAllAccounts));

                // Deferred logins are undeferred before the full sync, so deferred accounts take
                // part in it.
                HermesManager.Instance.UndeferLogins();
                SyncEngineManager.Instance.StartSyncing();
            }
            else
            {
                var syncStatusPane = new AccountSyncStatusPane();
                syncStatusPane.Accounts = HermesManager.Instance.AccountSyncStatusList;
                syncStatusPane.ShowDialog();
                // Each selected account id is synced in turn with false as the second argument. A
                // null or empty selection does nothing.
                if (syncStatusPane.SelectedAccountsToSync != null && syncStatusPane.SelectedAccountsToSync.Count > 0)
                {
                    foreach (int id in syncStatusPane.SelectedAccountsToSync)
                    {
                        SyncEngineManager.Instance.StartSyncingAccount(id, false);
                    }
                }
            }
        }
        //---------------------------------------------------------------------------
        private void Ribbon_SyncAccountClick(object sender, SyncEventArgs e)
        {
            // Only an IAccount payload is handled; anything else is ignored.
            if (e.SyncEntity != null && e.SyncEntity is IAccount)
            {
                var account = e.SyncEntity as IAccount;

                // When you hit sync account from EF then change the defer setting to undeferLogin.
                HermesManager.Instance.UndeferLogin(account);

                //Gesture:  Sync Folder
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SyncFolder));

                // Passes true as the second argument, whereas the picker path in
                // Ribbon_SyncAllClick passes false.
                SyncEngineManager.Instance.StartSyncingAccount(account, true);
            }
        }
        //---------------------------------------------------------------------------
        private void Ribbon_SyncItemClick(object sender, SyncEventArgs e)
        {
            if (e.SyncEntity != null && e.SyncEntity is IItem)
            {
                var item = e.SyncEntity as IItem;

                //Gesture:  Sync Folder
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SyncFolder));

                // The item is passed by ref, so the call may replace it. The item that is then
                // synced is whatever the variable holds afterwards.
                HermesManager.Instance.ClearChangeTokenIfInvalid(ref item);
                SyncEngineManager.Instance.StartSyncingItem(item, true);
            }


        }

        //---------------------------------------------------------------------------
        private async void Ribbon_RefreshContentsClick(object sender, SyncEventArgs e)
        {
            try
            {
                if ((e.SyncEntity != null) && e.SyncEntity is IItem)
                {
                    var item = e.SyncEntity as IItem;
                    var itemId = item.getId();
                    HermesManager.Instance.MarkNodeNavigated(itemId);
                    SyncEngineManager.Instance.RefreshFolderContents(itemId);
                }
            }
            catch (System.Exception) { }
        }

        //---------------------------------------------------------------------------
        private void Ribbon_ViewInBrowserClick(object sender, SyncEventArgs e)
        {
            if (e.SyncEntity != null && e.SyncEntity is IItem)
            {
                // An empty or null URL means no gesture is logged and no browser is opened.
                // Process.Start with a URL opens the system's default handler for it.
                var url = HermesManager.Instance.GetFolderWebPageUrl(e.SyncEntity as IItem);
                if (!String.IsNullOrEmpty(url))
                {
                    //Gesture:  View Item In Browser
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.ViewItemInBrowser));

                    Process.Start(url);                    
                }
            }
        }
        //---------------------------------------------------------------------------
        private void Ribbon_RemoveAccountClick(object sender, SyncEventArgs e)
        {
            if (e.SyncEntity != null && e.SyncEntity is IAccount)
            {
                var account = e.SyncEntity as IAccount;

                //Gesture:  Remove Account
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.RemoveAccount));

                SyncEngineManager.Instance.RemoveAccount(account);
            }
        }
        //---------------------------------------------------------------------------
        private void Ribbon_CopyLinkToClipboardClick(object sender, SyncEventArgs e)
        {
            // The payload must be exactly a List<IItem>; other collection types are ignored.
            if (e.SyncEntity != null && e.SyncEntity is List<IItem>)
            {
                var items = e.SyncEntity as List<IItem>;
                var urls = string.Empty;
                foreach (var item in items)
                {
                    var url = HermesManager.Instance.GetItemSharableUrl(item);
                    // Every URL is followed by CRLF, even an empty one. The next line collapses
                    // the blank lines this leaves.
                    urls += url;
                    urls += "\r\n";
                }

                // Each Replace pass is non-overlapping, so two passes collapse runs of up to four
                // line breaks into one. Example: URLs "a", "", "", "b" give "a\r\n\r\n\r\nb\r\n",
                // then "a\r\n\r\nb\r\n", then "a\r\nb\r\n", and Trim leaves "a\r\nb".
                urls = urls.Replace("\r\n\r\n", "\r\n").Replace("\r\n\r\n", "\r\n").Trim();
                if (!string.IsNullOrEmpty(urls))
                {
                    // The gesture count is the number of selected items, including items whose URL
                    // came back empty.
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.CopyLinkClipboard, (e.SyncEntity as List<IItem>).Count));

                    // The clipboard is written only when at least one non-blank URL remains.
                    System.Windows.Clipboard.SetText(urls);
                }
            }
        }

        private void Ribbon_SendLinkByMailClick(object sender, SyncEventArgs e)
        {
            if (e.SyncEntity != null && e.SyncEntity is List<IItem>)
            {
                var items = e.SyncEntity as List<IItem>;
                var urls = string.Empty;
                foreach (var item in items)
                {
                    var url = HermesManager.Instance.GetItemSharableUrl(item);

                    // The link text is the URL itself, and nobr keeps a long URL on one line in
                    // the mail body. Each link is followed by a <br>.
                    var link = string.Format("<a href=\"{0}\"><nobr>{0}</nobr></a>", url);

                    urls += link;
                    urls += "<br>";
                }

                urls = urls.Replace("\r\n\r\n", "\r\n").Replace("\r\n\r\n", "\r\n").Trim();
                // Every item adds a "<br>", so the text is non-empty whenever the list has at
                // least one item. Only an empty list skips the mail.
                if (!string.IsNullOrEmpty(urls))
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.CopyLinkEmail, (e.SyncEntity as List<IItem>).Count));

                    // Creates a new mail through the host Outlook application. The body is set as
                    // HTML in Calibri, and Display(false) shows it without blocking.
                    MailItem ol = Galsarel.Outlook.Interfaces.HostAddIn.Application.CreateItem(OlItemType.olMailItem);
                    ol.BodyFormat = OlBodyFormat.olFormatHTML;
                    ol.HTMLBody = "<font face=\"Calibri\">" + urls + "</font>";
                    ol.Display(false);
                }
            }
        }

        //---------------------------------------------------------------------------
        private void Ribbon_AddNewStreamClick(object sender, EventArgs e)
        {
            SyncEngineManager.Instance.AddStream();
        }

        //---------------------------------------------------------------------------
        private void Ribbon_RemoveStreamClick(object sender, SyncEventArgs e)
        {
            // The null check on e guards the SyncEntity access; only a StreamAttribute payload is
            // handled.
            if(e != null && e.SyncEntity is StreamAttribute)
            {
                var stream = e.SyncEntity as StreamAttribute;
                // The stream is removed only when ShowPaneWithTile returns true for the removal
                // dialog; any other result leaves it in place.
                if (NotificationManager.Instance.ShowPaneWithTile(PaneType.History,Dialogs.RemoveStreamDialog(stream.Name)))
                {
                    var id = stream.SyncEngineID;
                    SyncEngineManager.Instance.RemoveStream(id);
                }
            }

        }

        #endregion

        #region Ribbon Updating Methods
        //---------------------------------------------------------------------------
        public void OnSelectionChanged()
        {
            // Invalidating the two mail-tab copy controls makes the ribbon re-query their
            // callbacks for the new selection.
            if (m_ribbon != null)
            {
                m_ribbon.InvalidateControlID("CopyAttachmentsMailTab");
                m_ribbon.InvalidateControlID("ButtonCopyFileMailTab");
            }
        }

        //---------------------------------------------------------------------------
        public void OnFolderSwitch()
        {
            if (m_ribbon != null)
            {
                // A folder switch refreshes the selection-dependent controls plus the product tab,
                // the built-in TabMail and TabFolder (through the Try variant for built-in ids)
                // and ViewInBrowser2.
                OnSelectionChanged();
                m_ribbon.InvalidateControlID("ProductRibbonTab");
                m_ribbon.TryInvalidateControlMso("TabMail");
                m_ribbon.TryInvalidateControlMso("TabFolder");
                m_ribbon.InvalidateControlID("ViewInBrowser2");
            }
        }

        internal void InvalidateRibbonItems()
        {
            // Mail items first, then the general ribbon items.
            m_ribbon.InvalidateMailRibbonItems();
            m_ribbon.InvalidateRibbonItems();
        }
        #endregion
   
        #region Scripting (attach)
        public void SetUploadMode(UploadModeType uploadMode)
        {
            // Sets the mode directly. Unlike the SelectedUploadModeChanged path, this neither
            // compares with the current mode nor invalidates the ribbon.
            UploadManager.Instance.UploadMode = uploadMode;
        }
        #endregion

        #region Private Helper Methods
        //---------------------------------------------------------------------------
        private bool ResetCookieForSite(string accountUrl)
        {
            // Fetches the account's cookie string for the URL, parses it and hands the cookies to
            // SharePointDirect. It returns whether a FedAuth cookie was present, and returns true
            // when the cookie string is empty or an exception is caught.
            string cookieStr = null;
            try
            {
                cookieStr = HermesDirect.Instance.GetAccountcookies(accountUrl, null);
                if (!string.IsNullOrEmpty(cookieStr))
                {
                    var cookies = ExtractCookies(cookieStr, accountUrl);
                    SharePointDirect.Instance.GetCookieForUploadItemSearch(cookies);
                    var result = cookies.Cookie.ContainsKey("FedAuth");
                    if (!result)
                    {
                        // A missing FedAuth is logged as an error, but the parsed cookies have
                        // already been handed on. Only the cookie names are logged, never their
                        // values.
                        LoggingManager.Instance.Error(string.Format("{0} FedAuth cookies is missing in:\n{1} for site:\n{2}", "ResetCookieForSite::", string.Join("; ", cookies.Cookie.Keys), accountUrl));
                    }
                    LoggingManager.Instance.Debug(string.Format("{0} site:{1} cookies:\n{2}", "ResetCookieForSite::", accountUrl, string.Join("; ", cookies.Cookie.Keys)));
                    return result;
                }
            }
            catch (System.Exception ex)
            {
                LoggingManager.Instance.Error(string.Format("{0} threw exception:\n{1}", "ResetCookieForSite::", ex.Message));
            }
            return true;
        }

        //---------------------------------------------------------------------------
        private WebIdentityChangedArgs ExtractCookies(string cookieStr, string siteUrl)
        {
            WebIdentityChangedArgs cookies = null;
            try
            {
                // Parses "name=value; name=value" text. Splitting on the first '=' only keeps
                // values that contain '=' whole. Example: "FedAuth=x=y; rtFa=z" gives FedAuth
                // "x=y" and rtFa "z".
                var splitString = cookieStr.Split(';');
                if (splitString.Length > 0)
                {
                    cookies = new WebIdentityChangedArgs();
                    Dictionary<string, string> cookieValues = new Dictionary<string, string>();
                    foreach (var cookieSplit in splitString)
                    {
                        // Segments without '=' are skipped. Names are trimmed but values are not,
                        // so trailing spaces stay in a value.
                        var kvp = cookieSplit.Split(new char[] { '=' }, 2);
                        if (kvp.Length > 1)
                        {
                            // When a name appears twice, the later value replaces the earlier one.
                            if (cookieValues.ContainsKey(kvp[0].Trim()))
                            {
                                cookieValues.Remove(kvp[0].Trim());
                            }
                            cookieValues.Add(kvp[0].Trim(), kvp[1]);
                        }
                    }
                    cookies.AccountUrl = siteUrl;
                    cookies.Cookie = cookieValues;
                }
                return cookies;
            }
            catch(System.Exception)
            {

            }
            // Reached only after an exception. The caller's later access to cookies.Cookie on this
            // null then throws into its own catch, which logs the error and returns true.
            return null;
        }
        #endregion
    }
}
