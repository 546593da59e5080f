/*
 * Handles the add-in's ribbon and context-menu clicks in Outlook. Most handlers log a usage
 * gesture through LoggingManager, then act through shared singletons such as ContentManager,
 * HermesManager, UploadManager, NotificationManager and LocalSettings, or raise a Ribbon event for
 * the host add-in to handle. Handlers that add a site or upload items check limits or pending site
 * removals first, and stop by showing an error tile or window. Content items are looked up by
 * Outlook EntryID or by a GUID taken from the control id. Their mailbox storage is released with
 * Release(false) after use.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General.Configuration;
using Galsarel.General.UI;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.Transfers;
using Galsarel.Outlook.Upload;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using System;
using System.ComponentModel;
using System.Windows.Interop;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using Galsarel.Outlook.UI;
using Galsarel.General.Resources;
using Galsarel.General.UI.Classes;
using Galsarel.General.UI.Views;
using ZenvoLin;
using Galsarel.Hermes.Interfaces;
using Galsarel.Notifications.Browser;
using System.Net;
using System.Linq;
using Galsarel.Auth;
using Color = System.Windows.Media.Color;

namespace Galsarel.Outlook
{
    public partial class Ribbon : IRibbonExtensibility
    {
        /// <summary>
        /// Sets the default view for a mailbox-backed folder. The view number comes from the
        /// control id, and the folder is the clicked folder if there is one, otherwise the
        /// explorer's current folder. It then moves the explorer to the matching Outlook folder and
        /// asks subscribers to refresh. Both ChangeItemView controls are invalidated on every path,
        /// so the ribbon reloads their state even when the folder was not found.
        /// </summary>
        public void OnChangeItemViewClick(IRibbonControl control)
        {
            Galsarel.Hermes.HermesManager.Instance.RemoveNonPersistentOperationIdsFromCurrentGetList();

            // Strips either id prefix to leave the view number, e.g. "Str_ChangeItemView2-3" gives
            // "3". An id with no digits left makes int.Parse throw.
            int viewId = int.Parse(control.Id.Replace("Str_" + "ChangeItemView2" + "-", "").Replace("Str_" + "ChangeItemView" + "-", ""));
            string entryId = (HostAddIn.ActiveExplorer.CurrentFolder as Folder).EntryID;
            //If the context was null, we will assume they are clicking in regards to a subfolder
            if (control.Context is Folder)
            {
                // A context-menu click on a folder has a Folder as its Context, and that folder
                // wins over the explorer's current folder.
                entryId = ((Folder)control.Context).EntryID;
            }
            if (Galsarel.General.ContentManager.Instance.Contains(entryId))
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.ChangeItemView, -1));
                Galsarel.General.Interfaces.IContentItem contentItem = Galsarel.General.ContentManager.Instance[entryId];
                if (contentItem != null)
                {
                    ISyncEngineItem mailbox = contentItem[Galsarel.General.Interfaces.Enums.StorageTypes.MailBox] as ISyncEngineItem;

                    if (mailbox != null)
                    {
                        // StoreItem and its Field give the Hermes item, which is the key for the
                        // per-item default view.
                        TItem mailboxHermesItem = mailbox.StoreItem;
                        if (mailboxHermesItem != null)
                        {
                            IItem mailboxItem = mailboxHermesItem.Field;
                            Galsarel.Hermes.HermesManager.Instance.SetApplicationDefaultViewIdForItem(mailboxItem, viewId);

                            // Make sure that we can see the folder that we're setting the View for.
                            IPSTFolder outlookFolder = contentItem[Galsarel.General.Interfaces.Enums.StorageTypes.Outlook] as IPSTFolder;
                            if (outlookFolder != null && outlookFolder.StoreItem != null)
                            {
                                // Only moves the explorer when it shows a different folder, so
                                // clicking inside the target folder does not re-navigate.
                                if (outlookFolder.StoreItem.EntryID != HostAddIn.ActiveExplorer.CurrentFolder.EntryID)
                                {
                                    HostAddIn.ActiveExplorer.CurrentFolder = outlookFolder.StoreItem;
                                }

                                //Refresh the UI to show the new items
                                if (RefreshContentsOnClick != null)
                                {
                                    RefreshContentsOnClick(this, new SyncEventArgs() { SyncEntity = mailboxItem });
                                }
                            }
                        }
                        // Releases the mailbox storage taken by the indexer above. This runs even
                        // when StoreItem was null.
                        contentItem[Galsarel.General.Interfaces.Enums.StorageTypes.MailBox].Release(false);
                    }
                }
            }
            // Invalidation makes Office call back for these controls' properties again.
            InvalidateControlID("ChangeItemView");
            InvalidateControlID("ChangeItemView2");
        }

        /// <summary>
        /// Context-menu entry point that takes the EntryID from the clicked item. Any failure,
        /// including a Context without an EntryID, is logged and the toggle is skipped.
        /// </summary>
        public void SwitchOfflinePropertyContextClick(IRibbonControl control)
        {
            try
            {
                var id = control.Context.EntryID;
                SwitchOfflinePropertyClick(id);
            }
            catch (Exception e)
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Error(e, "Failed to obtain an entry id for the context menu click.");
            }
        }

        /// <summary>
        /// Returns true only when the content item exists, has a mailbox storage whose behavior
        /// consultant reports take-offline support with a non-null handler, and that handler
        /// reports offline. Every other case, including exceptions, returns false. Each path that
        /// obtained a mailbox storage releases it before leaving.
        /// </summary>
        private bool IsOffline(string EntryID)
        {
            try
            {
                if (Galsarel.General.ContentManager.Instance.Contains(EntryID))
                {
                    Galsarel.General.Interfaces.IContentItem contentItem = Galsarel.General.ContentManager.Instance[EntryID];
                    if (contentItem != null)
                    {
                        ISyncEngineItem mailbox = contentItem[Galsarel.General.Interfaces.Enums.StorageTypes.MailBox] as ISyncEngineItem;
                        if (mailbox != null)
                        {
                            TItem mailboxHermesItem = mailbox.StoreItem;
                            if (mailboxHermesItem != null)
                            {
                                IItem mailboxItem = mailboxHermesItem.Field;
                                var pairCanTakeOffline = Galsarel.Hermes.HermesManager.Instance.BehaviorConsultant.supportsCanTakeOffline(mailboxItem);
                                // The pair's first value is the support flag and its second is the
                                // offline handler. Both must be present before isOffline is asked.
                                if (pairCanTakeOffline.first && pairCanTakeOffline.second != null)
                                {
                                    if (pairCanTakeOffline.second.isOffline())
                                    {
                                        // The mailbox storage is released before returning here.
                                        contentItem[Galsarel.General.Interfaces.Enums.StorageTypes.MailBox].Release(false);
                                        return true;
                                    }
                                    else
                                    {
                                        contentItem[Galsarel.General.Interfaces.Enums.StorageTypes.MailBox].Release(false);
                                        return false;
                                    }
                                }
                            }
                            // Reached when the Hermes item is missing or take-offline is not
                            // supported. The storage is still released.
                            contentItem[Galsarel.General.Interfaces.Enums.StorageTypes.MailBox].Release(false);
                        }
                    }
                }
                else
                    Galsarel.Diagnostics.Client.LoggingManager.Instance.Error("Cannot find content item with EntryID {0} when checking offline state for context menu", EntryID);
            }
            catch (Exception)
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Error("Cannot determine offline state of content item with EntryID {0} for take offline context menu", EntryID);
            }
            return false;
        }

        /// <summary>
        /// Shows the sync pane and saves the mode as Automatic. HideSync below saves Manual, so the
        /// saved mode follows the user's last choice.
        /// </summary>
        public void ShowSync(IRibbonControl control)
        {
            Galsarel.Notifications.NotificationManager.Instance.ShowPane(Galsarel.Notifications.Interfaces.PaneType.Sync);
            Galsarel.General.Configuration.LocalSettings.Instance.UpdateSetting("SyncPaneMode", Galsarel.Outlook.Interfaces.Enums.SyncPaneModeType.Automatic.ToString(), false, false);
        }

        public void HideSync(IRibbonControl control)
        {
            Galsarel.Notifications.NotificationManager.Instance.HidePane(Galsarel.Notifications.Interfaces.PaneType.Sync);
            Galsarel.General.Configuration.LocalSettings.Instance.UpdateSetting("SyncPaneMode", Galsarel.Outlook.Interfaces.Enums.SyncPaneModeType.Manual.ToString(), false, false);
        }

        /// <summary>
        /// Adds each name/value pair as a cookie scoped to consoleUrl. A null dictionary adds
        /// nothing. An invalid consoleUrl makes new Uri throw on the first pair. The container is
        /// changed in place and never replaced, so cc must already be non-null.
        /// </summary>
        public void LoadCookieContainer(string consoleUrl, Dictionary<string, string> cookies, ref CookieContainer cc)
        {
            if (cookies != null)
            {
                foreach (KeyValuePair<string, string> pair in cookies)
                {
                    cc.Add(new Uri(consoleUrl), new Cookie(pair.Key, pair.Value));
                }
            }
        }

        /// <summary>
        /// Builds and shows the About dialog modally, with branding, Outlook and sync engine
        /// versions, the signed-in user and a connection line.
        /// </summary>
        public void AboutBox(IRibbonControl control)
        {
            Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Galsarel.Diagnostics.Client.Gesture(Galsarel.Diagnostics.Client.Gesture.EngageGesture.AboutBox, -1));
            AboutWindow about = new AboutWindow();

            // Branding
            about.CompanyName = Galsarel.General.AppSettings.CompanyName;
            about.Description = string.Format(Strings.Label_AboutVersionOutlook, EnvironmentInfo.OutlookVersion)
                + System.Environment.NewLine
                + string.Format(Strings.Label_AboutVersionSyncEngine, EnvironmentInfo.SyncEngineVersion);

            // User Details
            about.UserEmail = string.Format(Strings.Label_AboutLoggedInAs,
                string.IsNullOrEmpty(_userCecEmailAddress) ? Strings.Label_AboutNotLoggedInIdentifier : _userCecEmailAddress);

            // Are there valid CCS credentials?
            if (string.IsNullOrEmpty(_userCecEmailAddress))
            {
                // Without a signed-in email there is no server or license line.
                about.ConsoleUrl = string.Empty;
            }
            else
            {
                var licenseManager = Galsarel.General.Licensing.LicenseKeyManager.Instance;
                if (!licenseManager.IsCurrentLicenseKeyActivated())
                {
                    // Without an activated license key, it shows the server: the administrator URL
                    // if one is set, otherwise the EngageUrl setting.
                    about.ConsoleUrl = string.Format(Strings.Label_AboutConnectedToServer, (!string.IsNullOrEmpty(Galsarel.General.AppSettings.SharePointAdministratorUrl)) ? Galsarel.General.AppSettings.SharePointAdministratorUrl : Galsarel.General.Configuration.LocalSettings.Value<string>("EngageUrl"));
                }
                else
                {
                    // With an activated license key, it shows the key status in place of the
                    // server.
                    about.ConsoleUrl = string.Format(Strings.Label_LicenseKeyStatus, licenseManager.CurrentLicenseKeyStatus);
                }
            }

            // Initialize the Owner using the WindowInteropHelper.
            WindowInteropHelper helper = new WindowInteropHelper(about);
            // Owning the WPF dialog by the host window handle keeps the dialog tied to that window
            // while it is open.
            helper.Owner = HermesManager.Instance.ParentWindowHandle;

            about.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            about.ShowDialog();
            // Clear the Owner property.
            helper.Owner = IntPtr.Zero;
        }

		/// <summary>
		/// Uploads the attachments of the current selection. The gesture is logged with the
		/// selection count even when no handler is attached. The size limit is checked only when a
		/// handler exists.
		/// </summary>
		public void CopyAttachmentsClick(IRibbonControl control)
		{
			int count = 0;
			IEnumerable selection = GetSelectionAndCount(control, out count);

			Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.CopyAttachments, count));

			if (CopyAttachmentOnClick != null)
			{
				// For example, with MaxUploadCount 50, selecting 51 items shows the error window
				// and uploads nothing. Exactly 50 goes ahead.
				if (count > Galsarel.Outlook.Upload.UploadManager.Instance.MaxUploadCount)
				{
					// Show the error pane
					Galsarel.Outlook.Upload.UploadManager.Instance.ShowErrorWindow(count, Galsarel.Outlook.Upload.UploadManager.Instance.MaxUploadCount);
					return;
				}

				CopyAttachmentOnClick(this, new UploadEventArgs { Items = selection, ItemType = UploadItemType.Attachment });
			}
		}

        /// <summary>
        /// Uploads whole mail items from the selection. The gesture type depends on the upload
        /// mode: both copy-content modes log CopyEmail, CopyContentAsDefined logs
        /// CopyEmailAndAttachments, and any other mode logs nothing.
        /// </summary>
        public void CopyButtonClick(IRibbonControl control)
        {
            //Copy of email
            int count = 0;
            IEnumerable selection = GetSelectionAndCount(control, out count);

            if (UploadManager.Instance.UploadMode == UploadModeType.CopyContent ||
                UploadManager.Instance.UploadMode == UploadModeType.CopyContentWithMsg)
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.CopyEmail, count));
            }
            else if (UploadManager.Instance.UploadMode == UploadModeType.CopyContentAsDefined)
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.CopyEmailAndAttachments, count));
            }

            if (CopyButtonOnClick != null)
            {
                if (count > Galsarel.Outlook.Upload.UploadManager.Instance.MaxUploadCount)
                {
                    // Show the error pane
                    Galsarel.Outlook.Upload.UploadManager.Instance.ShowErrorWindow(count, Galsarel.Outlook.Upload.UploadManager.Instance.MaxUploadCount);
                    return;
                }

                // The current upload mode travels with the args, so the handler uses the mode that
                // was set at click time.
                UploadEventArgs args = new UploadEventArgs
                {
                    Items = selection,
                    ItemType = UploadItemType.MailItem,
                    UploadModeType = UploadManager.Instance.UploadMode
                };
                CopyButtonOnClick(this, args);
            }

        }

        /// <summary>
        /// Works on the message open in the active inspector window. It does nothing if there is no
        /// subscriber, no inspector, or the item is not a MailItem.
        /// </summary>
        public void SendPlusFileClick(IRibbonControl control)
        {
            if (SendPlusFileOnClick != null)
            {
                Inspector inspector = HostAddIn.Application.ActiveInspector();
                if (inspector != null)
                {
                    dynamic obj = inspector.CurrentItem;
                    if (obj is MailItem)
                    {
                        (obj as MailItem).Save();

                        // Saving first makes the handler get the item with its latest edits. The
                        // item is wrapped in a one-item list because UploadEventArgs expects a
                        // collection.
                        List<MailItem> lstItems = new List<MailItem> { obj };

                        UploadEventArgs args = new UploadEventArgs { Items = lstItems, ItemType = UploadItemType.MailItem };
                        SendPlusFileOnClick(this, args);
                    }
                }
            }

        }

        /// <summary>
        /// Adds an account for the provider named after the dash in the control id. It first checks
        /// the account limit and any pending site removals, and each check can stop it with an
        /// error tile.
        /// </summary>
        public void OnAddSiteAddProviderClick(IRibbonControl control)
        {
            int existingSites =
                Galsarel.General.ContentManager.Instance.Items.FindAll(i => i.IsAccount == true).Count;

            // MaximumConfiguredSites defaults to 100. The check is strictly greater-than: with the
            // default, 100 existing accounts still pass and 101 are rejected.
            dynamic maxSites = Galsarel.General.Configuration.LocalSettings.Value<int>("MaximumConfiguredSites", 100);


            if (existingSites > maxSites)
            {
                // Error message shown when maximum number of sites(accounts) is reached
                INotificationTile errorMessage = Notifications.Dialogs.ErrorMessageDialogActionDetail("", Strings.Error_MaxNumberOfAccountsLimit, Strings.Error_ActionDetail_MaxNumberOfAccountsLimit);
                Galsarel.Notifications.NotificationManager.Instance.ShowPaneWithTile(Galsarel.Notifications.Interfaces.PaneType.Default, errorMessage);

                return;
            }


            //Don't allow adding a site if a previous site is being removed
            if (Galsarel.General.ContentManager.Instance.PendingRemovedSites.Count > 0)
            {
                // Error message shown when removing and adding site at the same time
                INotificationTile errorMessage = Notifications.Dialogs.FeatureUnavailableDialog();
                Galsarel.Notifications.NotificationManager.Instance.ShowPaneWithTile(Galsarel.Notifications.Interfaces.PaneType.Default, errorMessage);
                return;
            }

            //The id is in the format of AddAccountButton.Id + '-' + SharePoint/Dropbox
            int dashIndex = control.Id.IndexOf("-");

            // Requires a non-empty prefix and at least one character after the dash. For example,
            // "AddAccountButton-Dropbox" gives "Dropbox", while "AddAccountButton-" is ignored
            // with no gesture and no event.
            if (dashIndex > 0 && dashIndex < control.Id.Length - 1)
            {
                // Provider names other than the two known ones log no gesture but are still passed
                // on to AddSitesClick.
                string account = control.Id.Substring(control.Id.IndexOf("-") + 1);
                if (account == "SharePoint")
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AddSharePointSite, -1));
                }
                else if (account == "Dropbox")
                {
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AddDropboxSite, -1));
                }

                if (AddSitesClick != null)
                {
                    //Call back to HostAddIn to add to setting, register service and add to ribbon
                    AddSitesClick(this, account);
                }
            }
        }
        

        /// <summary>
        /// Opens the search dialog in Attach mode, starting at the last-used location. After the
        /// dialog closes, it saves the selected site's location as the new default.
        /// </summary>
        public void OnAttachClick(IRibbonControl control)
        {
            Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AttachFromSubscribedSites, -1));
            SearchActionContext actionContext = SearchActionContext.Attach;
            // With no saved setting, an empty identifier is passed, and the view model chooses
            // where to start.
            string lastViewIdentifier = string.Empty;
            if (LocalSettings.Instance.Exists("DefaultSearchLocationForAttach"))
            {
                lastViewIdentifier = LocalSettings.Instance["DefaultSearchLocationForAttach"].Value;
            }

            // Initialize the viewmodel.
            SearchViewModel vm = new SearchViewModel(actionContext, lastViewIdentifier, GetListOfSearchLocationOptions(), currentLocation: null);

            // The view.
            SearchPane win = new SearchPane(actionContext);
            win.DataContext = vm;
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Show the view.
            win.ShowDialog();

            try
            {
                if (!LocalSettings.Instance.Exists("DefaultSearchLocationForAttach"))
                {
                    // Creates the setting on first use so the indexer assignment below has an
                    // entry to write to.
                    LocalSettings.Instance.AddSetting("DefaultSearchLocationForAttach", "General", true, "", "", "The default URL to search next time attaching a document to an email.", false);
                }

                // When nothing was selected, SelectedSite is null and this throws. The catch logs
                // a warning, and the earlier default stays.
                LocalSettings.Instance["DefaultSearchLocationForAttach"].Value = vm.SelectedSite.LocationUrl;
            }
            catch (Exception)
            {
                LoggingManager.Instance.Warn($"Unable to set the \"DefaultSearchLocationForAttach\" setting for use next time. Url = \"{(vm.SelectedSite != null && vm.SelectedSite.LocationUrl != null ? vm.SelectedSite.LocationUrl : "<Unknown>")}\".");
            }

            // Runs after the dialog closes and after the setting update, whether that update
            // worked or not.
            vm.Dispose();
        }

        /// <summary>
        /// The Settings gesture is logged only when a handler is attached, and then the handler is
        /// raised.
        /// </summary>
        public void LocalSettingsClick(IRibbonControl control)
        {
            if (LocalSettingsOnClick != null)
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.Settings, -1));
                LocalSettingsOnClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises ExportSitesOnClick when subscribed. No gesture is logged here.
        /// </summary>
        public void ExportSitesClick(IRibbonControl control)
        {
            ExportSitesOnClick?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Given the ribbon control, this function will determine what the destination is.
        /// Note: If they click one level down from Mailbox, like in Inbox, there is no destination.
        /// In that case, we will return null, and determine ourselves what the destination is.
        /// </summary>
        /// <param name="control">The ribbon control in question.</param> 
        /// <returns>IPSTFolder</returns>
        static private IPSTFolder GetDestination(IRibbonControl control)
        {
            // Returns null in three cases: the id lacks StreamIdPrefix, the rest of the id is not
            // a valid GUID, or the item found is not an IPSTFolder. Only the invalid-GUID case
            // logs a warning.
            Galsarel.General.Interfaces.IContentItem contentItem = null;
            IPSTFolder destination = null;
            //If it starts with Str_
            if (control.Id.StartsWith(StreamIdPrefix))
            {
                //Find the <GUID>
                string strGuid = control.Id.Remove(0, StreamIdPrefix.Length);
                Guid guid;
                if (Guid.TryParse(strGuid, out guid))
                {
                    contentItem = Galsarel.General.ContentManager.Instance[guid];
                    if (contentItem != null)
                    {
                        if (contentItem is IPSTFolder)
                        {
                            destination = contentItem as IPSTFolder;
                        }
                    }
                }
                else
                {
                    LoggingManager.Instance.Warn("Ribbon control gave us an invalid item ID: {0}", strGuid);
                }
            }
            return destination;
        }

        /// <summary>
        /// General add-site entry. It logs a gesture for the known button ids, then raises
        /// AddSitesClick with an empty provider, unlike OnAddSiteAddProviderClick, which passes the
        /// provider name. This path has no account-limit check, only the pending-removal check.
        /// </summary>
        public void AddSite(IRibbonControl control)
        {
            if (control.Id == "AddAccount" || control.Id == "AddAccount2")
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AddSite, -1));
            }
            else if (control.Id == "Str_ButtonOptionsMailTab-AddSite")
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.AddSharePointSite, -1));
            }

            //Don't allow adding a site if a previous site is being removed
            if (Galsarel.General.ContentManager.Instance.PendingRemovedSites.Count > 0)
            {
                // A site removal in progress blocks adding a site. The user sees a
                // feature-unavailable tile.
                INotificationTile tile = Notifications.Dialogs.FeatureUnavailableDialog();
                Notifications.NotificationManager.Instance.ShowPaneWithTile(PaneType.Default, tile);
                return;
            }

            //Callback to Outlookaddin to fire the HandleAddSitesClick logic
            if (AddSitesClick != null)
            {
                AddSitesClick(this, string.Empty);
            }
        }

        /// <summary>
        /// Opens the feedback page in a modal browser pane. The pane gets the EngageUrl setting and
        /// the current CCS tokens, so the tokens are refreshed just before they are read.
        /// </summary>
        public void GetFeedbackDialog(IRibbonControl control)
        {
            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.Feedback, -1));
            //Make sure we have the newest auth tokens
            Galsarel.Hermes.HermesManager.Instance.RefreshCcsAuthenticationTokens();
            // TrimEnd removes trailing slashes so joining the path does not give a double slash.
            // For example, a base ending in "/" still gives ".../v1/user/giveFeedback".
            string feedbackUrl = string.Format("{0}/v1/user/giveFeedback", Galsarel.General.Configuration.LocalSettings.Value<string>("EngageUrl").TrimEnd(new char[] { '/' }));
            // Assigned to the pane's EndUrl below as a fixed end address.
            string feedbackUrlEnd = "http://www.closethedialogwhenwereachthisurl.com";
            // The view model.
            FeedbackNavigationViewModel vm = new FeedbackNavigationViewModel()
            {
                StartUrl = feedbackUrl
            };

            // The view.
            BrowserFeedbackPane win = new BrowserFeedbackPane(Galsarel.General.Configuration.LocalSettings.Value<string>("EngageUrl"), Hermes.HermesManager.Instance.CcsAuthenticationTokens)
            {
                DataContext = vm,
                EndUrl = feedbackUrlEnd,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // Show the view.
            win.ShowDialog();
        }

        /// <summary>
        /// Delegates to the string-based overload with the control id and the "CopyButtonClick"
        /// callback name.
        /// </summary>
        public string GetUploadFileMenuItems(IRibbonControl control)
        {
            return GetUploadFileMenuItems(control.Id, "CopyButtonClick");
        }

        /// <summary>
        /// Can't pass the guid to the button, so we are doing it in code
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public string GetUploadFolderMenuItems(IRibbonControl control)
        {
            // Same overload as the file menu, but with "UploadCurrentFolderItem" as the callback
            // name. The control id passed through carries the GUID that cannot be bound to the
            // button directly.
            return GetUploadFileMenuItems(control.Id, "UploadCurrentFolderItem");
        }
    }
}
