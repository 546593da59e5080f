namespace Galsarel.Outlook
{
    using Galsarel.Diagnostics;
    using Galsarel.Direct;
    using Galsarel.Diagnostics.Client;
    using Galsarel.Notifications;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Office = Microsoft.Office.Core;
    using System;
    using System.Collections.Generic;
    using Galsarel.Notifications.Interfaces;
    using System.Xml;
    using System.IO;
    using System.Windows.Forms;
    using Galsarel.General.Configuration;
    using ZenvoLin;
    using Galsarel.Hermes;
    using Galsarel.General.Resources;
    using Galsarel.Outlook.Upload;
    using Galsarel.General;
    using Galsarel.General.Interfaces;
    using Galsarel.General.Content;
    using Galsarel.Hermes.Content;
    using Galsarel.Outlook.Interfaces;
    using Galsarel.Outlook.Interfaces.Enums;
  
    /// <summary>
    /// This class provides the Outlook Ribbon code.
    /// </summary>
    public partial class Ribbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// This method creates the Upload to SharePoint menu items
        /// Calling this method is a way to get it to have the correct file count info
        /// each time it is called.
        /// </summary>
        /// <param name="actionTarget">The event to trigger when the menu is clicked.</param>
        /// <returns>The XML that defines the menu items</returns>
        private string GetUploadFileMenuItems(string controlId, string actionTarget)
        {
            string copyCmd = "-CopySelection";
            string copyAttachCmd = "-CopyAttachments";


            // Invalidating these controls makes the ribbon call back for labels, images and
            // visibility again the next time they are shown. This is how the menu picks up the
            // current selection and file count on each open.
            this.InvalidateCopyMoveMenuButtons();

            // The menu XML is built in memory and returned as a string for the ribbon's getContent
            // callback. Flush must run before ToString, or buffered output may be missing.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringWriter);

            writer.WriteStartElement("menu", "http://schemas.microsoft.com/office/2006/01/customui");

            bool useAdvancedMetaEdit = LocalSettings.Value<bool>("UseSharePointMetadataEditor", false);

            // The first entry keeps the same id in every upload mode. Only its label and tooltip
            // change, so the click handler does not depend on the mode.
            if (UploadManager.Instance.UploadMode == Interfaces.Enums.UploadModeType.Move_Selections)
            {
                this.AddMenuItem(writer, (controlId + copyCmd), Strings.Ribbon_MoveMenuTitle_Selection, Strings.Ribbon_ScreenTipDetail_Move, controlId, actionTarget, "");
            }
            else if (UploadManager.Instance.UploadMode == Interfaces.Enums.UploadModeType.CopyRemEmailAtt_Selections)
            {
                this.AddMenuItem(writer, (controlId + copyCmd), Strings.Ribbon_CopyMenuTitle_Selection_RemoveAttachments, Strings.Ribbon_ScreenTipDetail_Copy_RemoveAttachments, controlId, actionTarget, "");
            }
            else
            {
                this.AddMenuItem(writer, (controlId + copyCmd), Strings.Ribbon_CopyMenuTitle_Selection, Strings.Ribbon_ScreenTipDetail_Copy, controlId, actionTarget, "");
            }

            //Let's see if there are attachments
            if (SelectionHasAttachments(HostAddIn.ActiveExplorer.Selection) && !useAdvancedMetaEdit)
            {
                // Copy Attachments

                this.AddMenuItem(writer, (controlId + copyAttachCmd), Strings.Copy_Attachments, Strings.Ribbon_ScreenTipDetail_CopyAttachments, controlId, "CopyAttachmentsClick", "");
            }

            writer.WriteStartElement("menuSeparator");
            writer.WriteAttributeString("id", "separator");
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.Flush();
            return stringWriter.ToString();
        }

        /// <summary>
        /// Gets the Sync menu items for the drop down button menu
        /// </summary>
        /// <param name="control">The control instance (Which ribbon tab the ribbon is being shown on)</param>
        /// <returns>The XML that defines the menu items</returns>
        public string GetSyncMenuItems(Office.IRibbonControl control)
        {
            // Dynamic menus are constructed for the specific control (ribbon tab) so we should be able to get away with passing the control id right along

            // Return the menu entries for the menu subject to the current configured properties and
            // these will be handled by the "SyncClick" method
            return this.GetSyncMenuItems(control.Id, "SyncClick");
        }

        private string GetSyncMenuItems(string controlId, string actionTarget)
        {
            this.InvalidateCopyMoveMenuButtons();
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringWriter);

            writer.WriteStartElement("menu", "http://schemas.microsoft.com/office/2006/01/customui");

            Ribbon.AddMenuSeparator(writer, "syncsep1");

            // The conflicts entry appears only while at least one sync conflict is recorded.
            if (HermesManager.Instance.Conflicts.Count > 0)
            {
                AddMenuItem(writer, controlId + "-Conflict", Strings.Label_ShowSyncConflicts, Strings.Label_ShowSyncConflictsToolTip, controlId,
                               "SyncConflictTrigger", "");
            }

            // A null label makes AddMenuItem emit getLabel, so the text comes from the
            // GetControlLabel callback. The image source "" means the image comes from
            // GetControlImage.
            AddMenuItem(writer, controlId + "-Sync", null, Strings.Label_SynchronizeAllAccountsTooltip, controlId, "SyncClick", "");

            SyncPaneModeType mode = SyncPaneModeType.Docked;
            // The pane mode is kept in local settings as the enum's name text, and an absent value
            // counts as Docked. Only an exact "Floating" match switches the mode, so any other
            // stored text is treated as Docked.
            if (LocalSettings.Value("SyncPaneMode", SyncPaneModeType.Docked.ToString()).Equals(SyncPaneModeType.Floating.ToString()))
            {
                mode = SyncPaneModeType.Floating;
            }

            // The hide and show entries appear only while a sync pane notification exists. At most
            // one of them is offered: Hide when docked, Show when floating.
            if (NotificationManager.Instance.Notifications[PaneType.Sync] != null)
            {
                if (mode != SyncPaneModeType.Floating)
                {
                    AddMenuItem(writer, controlId + "-HideSync", Strings.Menu_SyncPaneHide, Strings.Label_SyncPaneHideTooltip, controlId, "HideSync", "");
                }
                if (mode != SyncPaneModeType.Docked)
                {
                    AddMenuItem(writer, controlId + "-ShowSync", Strings.Menu_SyncPaneShow, Strings.Label_SyncPaneShowTooltip, controlId, "ShowSync", "");

                }
            }


            writer.WriteEndElement();
            writer.Flush();
            return stringWriter.ToString();
        }


        /// <summary>
        /// Gets the unique identifier for the current folder from the host application (e.g. Outlook).
        /// </summary>
        /// <returns>The unique identifier</returns>
        private int GetFolderItemIdForCurrentFolder()
        {
            int folderId = -1;
            Outlook.MAPIFolder folder = HostAddIn.ActiveExplorer.CurrentFolder;

            if (folder != null)
            {
                string entryId = folder.EntryID;
                IContentItem item = ContentManager.Instance[entryId];
                if (item != null && item.Contains(Galsarel.General.Interfaces.Enums.StorageTypes.HermesSync))
                {
                    // The sync item is stored under the HermesSync key and its StoreItemID is
                    // narrowed to int. The folder keeps -1 when there is no current folder, no
                    // content entry, or no HermesSync storage, and callers treat -1 as "not
                    // synced".
                    folderId = (int)(item[Galsarel.General.Interfaces.Enums.StorageTypes.HermesSync] as SyncEngineItem).StoreItemID;
                }
            }

            return folderId;
        }

        /// <summary>
        /// Gets the current sync item stream for the current folder.
        /// </summary>
        /// <returns>A reference to the current sync item stream for the current folder.</returns>
        private IItemStream GetDefaultStreamForCurrentFolder()
        {
            IItemStream itemStream = null;
            Outlook.MAPIFolder folder = HostAddIn.ActiveExplorer.CurrentFolder;

            if (folder != null)
            {
                string entryId = folder.EntryID;
                IContentItem item = ContentManager.Instance[entryId];
                if (item != null && item.Contains(Galsarel.General.Interfaces.Enums.StorageTypes.HermesSync))
                {
                    SyncEngineItem syncItem = item[Galsarel.General.Interfaces.Enums.StorageTypes.HermesSync] as SyncEngineItem;
                    TItem engItem = syncItem.StoreItem;
                    // The stored item is only used when it is set. Otherwise the method
                    // returns null and the click handlers do nothing.
                    if (engItem != null)
                    {
                        IAccount account = engItem.Field.getAccount();
                        if (account != null)
                        {
                            itemStream = account.getDefaultItemStream();
                        }
                        // The sync item is released once the account's stream has been read. The
                        // returned stream is obtained through the account, not through the sync
                        // item.
                        syncItem.Release(false);
                    }
                }
            }

            return itemStream;
        }

        public string GetGetNextMenuItems(Office.IRibbonControl control)
        {
            return this.GetGetNextMenuItems(control.Id, "GetNextClick");
        }

        private string GetGetNextMenuItems(string controlId, string actionTarget)
        {
            // The Get Next button is re-queried so its state matches the paging status read below.
            this.InvalidateControlID("ButtonGetNextGalsarelTab");
            this.UpdateCecLoginInfo();

            StringWriter stringWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringWriter);

            writer.WriteStartElement("menu", "http://schemas.microsoft.com/office/2006/01/customui");

            Ribbon.AddMenuSeparator(writer, "optionssep1");

            int folderId = this.GetFolderItemIdForCurrentFolder();
            // CurrentView is nullable. A missing view leaves ViewID at -1, which the session
            // queries receive as is.
            KeyValuePair<int, IView>? kvpView = HermesManager.Instance.CurrentView;
            IView view = null;
            int ViewID = -1;
            if(kvpView != null)
            {
                // The pair's key is not used here; only the view is read from it.
                view = kvpView.GetValueOrDefault().Value;
            }
            if (view != null)
            {
                ViewID = view.getId();
            }

            bool moreAvailable = HermesManager.Instance.AreMorePagesAvailableInViewSession(folderId, ViewID);
            bool isContinuousActive = HermesManager.Instance.IsContinuousPagingActiveInViewSession(folderId, ViewID);

            // Get Next and Get All are enabled only when the view session reports more pages and
            // no continuous paging is already running. This stops a second page request or
            // continuous fetch from being started over one in progress. Refresh below is always
            // enabled.
            AddMenuItem(writer, controlId + "-GetNextX", Strings.Menu_GetMoreGetNextX, Strings.Label_GetMoreGetNextXTooltip, controlId,
                        "GetNextXClick", "MailMergeGoToNextRecord", (moreAvailable == true && isContinuousActive == false));
            AddMenuItem(writer, controlId + "-GetAll", Strings.Menu_GetMoreGetAll, Strings.Label_GetMoreGetAllTooltip, controlId,
                        "GetAllClick", "MailMergeGotToLastRecord", (moreAvailable == true && isContinuousActive == false));
            AddMenuItem(writer, controlId + "-Refresh", Strings.Menu_GetMoreRefresh, Strings.Label_GetMoreRefreshTooltip, controlId, "RefreshClick", "");

            writer.WriteEndElement();
            writer.Flush();
            return stringWriter.ToString();
        }

        public void GetNextXClick(Office.IRibbonControl control)
        {
            int folderId = this.GetFolderItemIdForCurrentFolder();
            KeyValuePair<int, IView>? kvpView = HermesManager.Instance.CurrentView;
            IView view = null;
            int ViewID = -1;
            if (kvpView != null)
            {
                view = kvpView.GetValueOrDefault().Value;
            }
            if (view != null)
            {
                ViewID = view.getId();
            }

            // A page request needs both a synced folder and a current view. Either staying at -1
            // means nothing is requested, and the click is silently ignored.
            if (folderId > -1 && ViewID > -1)
            {
                IItemStream stream = this.GetDefaultStreamForCurrentFolder();
                if (stream != null)
                {
                    HermesManager.Instance.GetNextPageForViewSession(stream, folderId, ViewID);
                }
            }
        }

        public void GetAllClick(Office.IRibbonControl control)
        {
            int folderId = this.GetFolderItemIdForCurrentFolder();
            KeyValuePair<int, IView>? kvpView = HermesManager.Instance.CurrentView;
            IView view = null;
            int ViewID = -1;
            if (kvpView != null)
            {
                view = kvpView.GetValueOrDefault().Value;
            }
            if (view != null)
            {
                ViewID = view.getId();
            }
            if (folderId > -1 && ViewID > -1)
            {
                IItemStream stream = this.GetDefaultStreamForCurrentFolder();
                if (stream != null)
                {
                    // Continuous paging keeps fetching pages for this folder and view session.
                    // While it runs, the menu builder disables both Get Next and Get All.
                    HermesManager.Instance.StartGetNextPageContinuousForViewSession(stream, folderId, ViewID);
                }
            }
        }

        public void RefreshClick(Office.IRibbonControl control)
        {
            // Refresh reuses the sync handler with no control, the same path as a sync started
            // elsewhere.
            this.SyncClickItem(null);
        }

        /// <summary>
        /// Gets the Options menu items for the drop down button menu
        /// </summary>
        /// <param name="control">The control instance (Which ribbon tab the ribbon is being shown on)</param>
        /// <returns>The XML that defines the menu items</returns>
        public string GetOptionsMenuItems(Office.IRibbonControl control)
        {
            // Dynamic menus are constructed for the specific control (ribbon tab) so we should be able to get away with passing the control id right along

            // Return the menu entries for the menu subject to the current configured properties and
            // these will be handled by the "OptionsClick" method
            return this.GetOptionsMenuItems(control.Id, "OptionsClick");
        }

        private string GetOptionsMenuItems(string controlId, string actionTarget)
        {
            this.InvalidateCopyMoveMenuButtons();
            // Both Options buttons are invalidated so the login info updated below is shown on
            // either tab.
            this.InvalidateControlID("ButtonOptionsGalsarelTab");
            this.InvalidateControlID("ButtonOptionsMailTab");
            this.UpdateCecLoginInfo();
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringWriter);

            writer.WriteStartElement("menu", "http://schemas.microsoft.com/office/2006/01/customui");

            Ribbon.AddMenuSeparator(writer, "optionssep1");

            this.AddSiteAddProviderItems(writer, controlId);

            AddMenuItem(writer, controlId + "-ExportSites", Strings.Menu_ExportSites, Strings.Label_ExportSitesToolTip, controlId, "ExportSitesClick", "");

            AddMenuItem(writer, controlId + "-LocalSettings", Strings.Menu_LocalSettings, Strings.Label_LocalSettingsToolTip, controlId, "LocalSettingsClick", "");

            AddMenuItem(writer, controlId + "-Feedback", Strings.Menu_GiveFeedback, Strings.Label_FeedbackTooltip, controlId, "GetFeedbackDialog", "");

            AddMenuItem(writer, controlId + "-About", Strings.Title_About, Strings.Label_AboutDialogTooltip, controlId, "AboutBox", "");

            writer.WriteEndElement();

            writer.Flush();
            return stringWriter.ToString();
        }

        private void AddSiteAddProviderItems(XmlTextWriter writer, string controlId)
        {
            // The Add Site entry is a nested dynamic menu. Its items are built only when it is
            // opened, through the GetAddSiteAddProviderItems callback. The tag carries the tab's
            // control id so that callback knows which tab it serves.
            writer.WriteStartElement("dynamicMenu");
            writer.WriteAttributeString("id", Ribbon.StreamIdPrefix + controlId + "-AddSite");
            writer.WriteAttributeString("tag", controlId + "-AddSite");
            writer.WriteAttributeString("label", Strings.Menu_AddSite);
            writer.WriteAttributeString("getImage", "GetControlImage");
            writer.WriteAttributeString("getContent", "GetAddSiteAddProviderItems");
            writer.WriteAttributeString("getScreentip", "GetControlScreenTip");
            writer.WriteAttributeString("getSupertip", "GetControlSuperTip");
            writer.WriteAttributeString("getVisible", "IsRibbonItemVisible");

            writer.WriteEndElement();
        }


        /// <summary>
        /// Add a menu item to the drop down menu. 
        /// </summary>
        /// <param name="writer">The XmlTextWriter object</param>
        /// <param name="menuID">The menu item ID</param>
        /// <param name="label">The menu item label</param>
        /// <param name="superTip">The menu item tooltip</param>
        /// <param name="controlID">The ID of the control (Specific ribbon tab)</param>
        /// <param name="actionTarget">The action to trigger when the menu is clicked. This will call a matching 
        /// method in the Ribbon object.</param>
        /// <param name="imageSource">The imageMso to use; an empty string uses the control image.</param>
        private void AddMenuItem(XmlTextWriter writer, string menuID, string label, string superTip, string controlID, string actionTarget, string imageSource = null, bool enabled = true)
        {
            writer.WriteStartElement("button");
            // Every generated id gets StreamIdPrefix, which keeps ids distinct from static ribbon
            // controls. The tag holds the owning control id so one onAction handler can tell which
            // tab was used.
            writer.WriteAttributeString("id", Ribbon.StreamIdPrefix + menuID);
            writer.WriteAttributeString("getVisible", "IsRibbonItemVisible");
            // This is a fixed attribute, so the enabled state is fixed when the menu XML is built.
            // It only changes when the menu content is rebuilt.
            writer.WriteAttributeString("enabled", enabled == true ? "true" : "false");
            writer.WriteAttributeString("supertip", superTip);
            writer.WriteAttributeString("tag", controlID);
            writer.WriteAttributeString("onAction", actionTarget);
            if (label == null)
            {
                writer.WriteAttributeString("getLabel", "GetControlLabel");
            }
            else
            {
                // use the passed in menu value
                writer.WriteAttributeString("label", label);
            }
            // A null imageSource writes no image attribute at all. An empty string defers the
            // image to GetControlImage, and any other value is used as a built-in imageMso name.
            if (imageSource != null)
            {
                if (imageSource != "")
                {
                    writer.WriteAttributeString("imageMso", imageSource);
                }
                else
                {
                    writer.WriteAttributeString("getImage", "GetControlImage");
                }

            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Add a menu separator
        /// </summary>
        /// <param name="writer">The XmlTextWriter object</param>
        private static void AddMenuSeparator(XmlTextWriter writer, string menuID, string label = null)
        {
            writer.WriteStartElement("menuSeparator");
            writer.WriteAttributeString("id", Ribbon.StreamIdPrefix + menuID);
            // The title is written only when a label is given, so separators without one render as
            // a plain line.
            if (label != null)
            {
                writer.WriteAttributeString("title", label);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Call this method if you wish to force ribbon controls to reload.
        /// </summary>
        public void InvalidateCopyMoveMenuButtons()
        {
            // Before the ribbon has been loaded there is nothing to invalidate, so this call is a
            // no-op.
            if (this._ribbon != null)
            {
                this._ribbon.InvalidateControl("ButtonSyncMailTab");
                this._ribbon.InvalidateControl("ButtonSyncGalsarelTab");
                this._ribbon.InvalidateControl("ButtonFeedbackMailTab");
                this._ribbon.InvalidateControl("ButtonFeedbackGalsarelTab");
                this._ribbon.InvalidateControl("ButtonCopyFileMailTab");
                this._ribbon.InvalidateControl("ButtonCopyFileMailTab_Btn");
                this._ribbon.InvalidateControl("ButtonCopyFileMailTab_Selections");
                this._ribbon.InvalidateControl("ButtonCopyFileMailTab_Attachments");
                this._ribbon.InvalidateControl("ButtonCopyFileMailTab_Menu");
                this._ribbon.InvalidateControl("ButtonCopyFileGalsarelTab");
                this._ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Btn");
                this._ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Selections");
                this._ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Attachments");
                this._ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Menu");
                this._ribbon.InvalidateControl("ButtonCopyFileExplorerContext");
                this._ribbon.InvalidateControl("ButtonCopyFileExplorerContext2");
                this._ribbon.InvalidateControl("ButtonCopyFileExplorerContext3");
                this._ribbon.InvalidateControl("ButtonMoveFile");
                this._ribbon.InvalidateControl("ButtonMoveFile2");
                this._ribbon.InvalidateControl("ButtonMoveFileExplorerContext");
                this._ribbon.InvalidateControl("ButtonMoveFileExplorerContext2");
                this._ribbon.InvalidateControl("ButtonMoveFileExplorerContext3");
            }
        }

        public Galsarel.Notifications.Interfaces.Enums.NoteUrgency NoteUrgency
        {
            get
            {
                return m_noteUrgency;
            }
            set
            {
                // Invalidation happens only on a real change, which avoids needless ribbon
                // callbacks when the same urgency is set repeatedly. Both sync buttons are
                // refreshed so they reflect the urgency on either tab.
                if (m_noteUrgency != value)
                {
                    m_noteUrgency = value;
                    InvalidateControlID("ButtonSyncGalsarelTab");
                    InvalidateControlID("ButtonSyncMailTab");
                }
            }
        }
    }
}
