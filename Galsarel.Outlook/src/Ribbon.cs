/*
 * Drives the add-in's Outlook ribbon through the IRibbonUI handle that Ribbon_Load stores in
 * _ribbon, which every refresh helper here needs. On load it sets _userCecEmailAddress from the
 * license key, an administrator label or a background sign-in check, then asks Outlook to re-query
 * every callback. The Invalidate helpers refresh chosen custom controls through InvalidateControl,
 * and built-in controls through TryInvalidateControlMso, which logs and swallows COM errors. The
 * context-menu display callbacks return false and refresh the menu items, choosing the set by
 * folder, store or item selection. GetAvailableItemViews builds the dynamic view-menu XML, guarded
 * against reentry and capped at eight seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using Galsarel.Auth;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Licensing;
using Galsarel.General.Resources;
using Galsarel.General.UI;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.Interfaces;
using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces.Enums;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Transfers;
using Galsarel.Outlook.Upload;
using ZenvoLin;
using HostApp = Galsarel.Outlook.Interfaces.HostAddIn;
using Microsoft.Office.Core;
using Galsarel.Hermes.DataViews;
using System.Threading.Tasks;

namespace Galsarel.Outlook
{
    /// <summary>
    /// This class handles the outlook button and menu commands. 
    /// It implements this interface due to the visual studio http://msdn.microsoft.com/en-gb/library/bb386106(en-us,office.12).aspx
    /// and http://msdn.microsoft.com/en-us/library/bb386280(office.12).aspx
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class Ribbon : IRibbonExtensibility
    {
        /// <summary>
        /// Reference to the ribbon.
        /// </summary>
        private IRibbonUI _ribbon = null; // COM ribbon object for invalidation
        /// <summary>
        /// The user identity text. It stays empty until UpdateCecLoginInfo sets it, and in the
        /// sign-in-check branch it may be set later from the dispatcher, after the ribbon has
        /// already been drawn.
        /// </summary>
        private string _userCecEmailAddress = "";

        private const string StreamIdPrefix = "Str_";
        #region Public Members

        NoteUrgency m_noteUrgency = NoteUrgency.High;

        /// <summary>
        /// Events are grouped by argument type: SyncEventArgs for commands that act on a selected
        /// target, UploadEventArgs for the copy and send-with-file commands, and EventArgs or
        /// object for commands without one.
        /// </summary>
        public event EventHandler<EventArgs> SyncAllOnClick;
        public event EventHandler<SyncEventArgs> SyncAccountOnClick;
        public event EventHandler<SyncEventArgs> SyncItemOnClick;
        public event EventHandler<SyncEventArgs> RefreshContentsOnClick;
        public event EventHandler<SyncEventArgs> ViewInBrowserOnClick;
        public event EventHandler<SyncEventArgs> RemoveAccountOnClick;
        public event EventHandler<SyncEventArgs> CopyLinkToClipboardOnClick;
        public event EventHandler<UploadEventArgs> CopyAttachmentOnClick;
        public event EventHandler<UploadEventArgs> CopyButtonOnClick;
        public event EventHandler<UploadEventArgs> SendPlusFileOnClick;
        public event EventHandler<EventArgs> LocalSettingsOnClick;
        public event EventHandler<EventArgs> ExportSitesOnClick;
        public event EventHandler<object> AddSitesClick;
        public event EventHandler<SyncEventArgs> SendLinkByMailOnClick;
        public event EventHandler<EventArgs> AddNewStreamClick;
        public event EventHandler<SyncEventArgs> RemoveStreamClick;

        #endregion

        #region Events

        /// <summary>
        /// Invokes when the outlook ribbon loads.
        /// </summary>
        /// <remarks>
        /// 1). update the login status of galsarel.
        /// 2). invalidate the items to bring up to speed the ribbon user interface.
        /// </remarks>
        /// <param name="ribbonUI">IRibbon interface for invalidation</param>
        public void Ribbon_Load(IRibbonUI ribbonUI)
        {

            // Store the handle first, because Invalidate and the helpers that check _ribbon for
            // null do nothing until it is set.
            _ribbon = ribbonUI;

            // Resolve the identity before invalidating, so a value set synchronously by the
            // license or administrator branch is in place when Outlook re-queries the callbacks.
            // The background branch finishes later and does not invalidate again itself.
            UpdateCecLoginInfo();

            // Makes Outlook call back every get-style callback of this add-in's custom controls.
            Invalidate();
        }



        /// <summary>
        /// Picks the identity source in a fixed order, and only when AppSettings.ExtendedProvider
        /// is empty. An activated license key wins first, then a configured SharePoint
        /// administrator URL, and otherwise a background sign-in check against the EngageUrl
        /// setting. With a nonempty provider the field keeps its current value.
        /// </summary>
        private void UpdateCecLoginInfo()
        {
            if (string.IsNullOrEmpty(AppSettings.ExtendedProvider))
            {
                if (LicenseKeyManager.Instance.IsCurrentLicenseKeyActivated())
                {
                    // The license key string itself becomes the identity value.
                    _userCecEmailAddress = LicenseKeyManager.Instance.CurrentLicenseKey;
                }
                else if (!string.IsNullOrEmpty(AppSettings.SharePointAdministratorUrl))
                {
                    // If Hermes reports no login, the field is cleared to an empty string rather
                    // than left as it was.
                    _userCecEmailAddress = HermesManager.Instance.IsCECLoggedIn ? AppStrings.Format("Galsarel_Administrator") : "";
                }
                else
                {
                    //CEC Engage assumed at this point

                    Task.Run(new Action(() =>
                    {
                        //need to login separately due to cec caching issues.
                        var cookieContainer = new CookieContainer();
                        // A fresh container is filled from HermesManager's authentication tokens
                        // for the EngageUrl address. It is passed by ref, so the helper may
                        // replace the container instance.
                        LoadCookieContainer(LocalSettings.Instance["EngageUrl"].Value, HermesManager.Instance.CcsAuthenticationTokens, ref cookieContainer);
                        // Runs on a thread-pool thread through Task.Run, so Ribbon_Load does not
                        // wait for this network check.
                        string cecCheck = CecLoginUtility.DirectCheck_GetCecLoginEmailAddress(LocalSettings.Instance["EngageUrl"].Value, cookieContainer, 600);


                        // The result is written back on the dispatcher thread so that the field is
                        // only set from the UI thread.
                        Interfaces.HostAddIn.Dispatcher.Invoke(() =>
                        {
                            // A null or empty result leaves the earlier value untouched, so a
                            // failed check never clears an identity that is already known.
                            if (!string.IsNullOrEmpty(cecCheck))
                            {
                                _userCecEmailAddress = cecCheck;
                            }
                        });
                    }));
                }
            }
        }

        /// <summary>
        /// Invalidates this instance.
        /// </summary>
        public void Invalidate()
        {
            // Calls made before Ribbon_Load are silently ignored.
            if (_ribbon != null)
            {
                _ribbon.Invalidate();
            }
        }

        /// <summary>
        /// Invalidates the control ID.
        /// </summary>
        /// <param name="controlID">The control ID.</param>
        public void InvalidateControlID(string controlID)
        {
            if (_ribbon != null)
            {
                // Only the callbacks of the one custom control with this id are re-queried; the id
                // must match the control id in the ribbon markup.
                _ribbon.InvalidateControl(controlID);
            }
        }

        /// <summary>
        /// Tries the invalidate controlmso.
        /// </summary>
        /// <param name="controlId">The control id.</param>
        public void TryInvalidateControlMso(string controlId)
        {
            if (_ribbon != null)
            {
                try
                {
                    // Invalidating some built-in controls raises a COM exception. Wrap with try/catch to avoid the COM exception.
                    // NOTE: This link http://msdn.microsoft.com/en-us/library/office/microsoft.office.core.irichtextribbonul.invalidatecontrolmso%28v=office.11%29.aspx says
                    // that the InvalidateControlMso is not supported for id MessageCentre, yet CanHideControleMso works for the this control id.
                    // (confirmed with support).
                    _ribbon.InvalidateControlMso(controlId);
                }
                catch (Exception e)
                {
                    // The failure is only logged at debug level and swallowed, so a long run of
                    // TryInvalidateControlMso calls carries on past a built-in id that Outlook
                    // rejects.
                    LoggingManager.Instance.Debug("Error attempting to invalidate Control Mso: {0} - {1}", controlId, e.Message);
                }
            }
        }

        /// <summary>
        /// Invalidates the visible ribbon items.
        /// </summary>
        public void InvalidateRibbonItems()
        {
            // Refreshes the copy, sync, options and get-next buttons on the add-in tab, their
            // counterparts on the mail tab, the attachments group and the view selector.
            if (_ribbon != null)
            {
                _ribbon.InvalidateControl("ButtonCopyFileGalsarelTab");
                _ribbon.InvalidateControl("ButtonSyncGalsarelTab");
                _ribbon.InvalidateControl("ButtonOptionsGalsarelTab");
                _ribbon.InvalidateControl("ButtonGetNextGalsarelTab");

                _ribbon.InvalidateControl("ButtonCopyFileMailTab");
                _ribbon.InvalidateControl("ButtonSyncMailTab");
                _ribbon.InvalidateControl("ButtonOptionsMailTab");

                _ribbon.InvalidateControl("groupCopyAttachments");

                _ribbon.InvalidateControl("ChangeItemView2");
            }
        }

        /// <summary>
        /// Invalidates the visible ribbon items.
        /// </summary>
        public void InvalidateRibbonItemsForUpload()
        {
            if (_ribbon != null)
            {
                // Each copy-file control is invalidated together with its _Btn, _Menu, _Selections
                // and _Attachments sub-controls on both tabs, so every piece of the split control
                // is re-queried.
                _ribbon.InvalidateControl("ButtonCopyFileGalsarelTab");
                _ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Btn");
                _ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Menu");
                _ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Selections");
                _ribbon.InvalidateControl("ButtonCopyFileGalsarelTab_Attachments");

                _ribbon.InvalidateControl("ButtonCopyFileMailTab");
                _ribbon.InvalidateControl("ButtonCopyFileMailTab_Btn");
                _ribbon.InvalidateControl("ButtonCopyFileMailTab_Menu");
                _ribbon.InvalidateControl("ButtonCopyFileMailTab_Selections");
                _ribbon.InvalidateControl("ButtonCopyFileMailTab_Attachments");

            }
        }

        /// <summary>
        /// Invalidates the mail visible ribbon items.
        /// </summary>
        public void InvalidateMailRibbonItems()
        {
            if (_ribbon != null)
            {
                // Only the send-plus-file group on the mail ribbon is refreshed.
                _ribbon.InvalidateControl("groupQUASADEXSendPlusFile");
            }
        }


        /// <summary>
        /// Built-in store context menu controls only, each through the try wrapper, so one
        /// unsupported id does not stop the rest.
        /// </summary>
        public void InvalidateStoreContextMenuItems()
        {
            TryInvalidateControlMso("NewFolder");
            TryInvalidateControlMso("AccountProperties");
            TryInvalidateControlMso("CloseOutlookDataFile");
            TryInvalidateControlMso("ContextMenuSyncAllMarked");
            TryInvalidateControlMso("DataFileProperties");
            TryInvalidateControlMso("ImapFolders");
            TryInvalidateControlMso("OpenFileLocation");
            TryInvalidateControlMso("RemoveOutlookAccount");
            TryInvalidateControlMso("SharingPermissions"); // Documented as unsupported for InvalidateControlMso, but seems to work and others do too https://msdn.microsoft.com/en-us/library/office/microsoft.office.core.irichtextribbonul.invalidatecontrolmso%28v=office.11%29.aspx
            TryInvalidateControlMso("SyncMarkedFolderItems");
            TryInvalidateControlMso("ToggleFolderShowInFavorites");
            TryInvalidateControlMso("UpdateFolderList");
            TryInvalidateControlMso("WebOpenInNewWindow"); // Documented as unsupported for InvalidateControlMso, but seems to work and others do too https://msdn.microsoft.com/en-us/library/office/microsoft.office.core.irichtextribbonul.invalidatecontrolmso%28v=office.11%29.aspx
        }

        /// <summary>
        /// The four custom controls are invalidated directly, without the null check and the try
        /// wrapper, so this method relies on Ribbon_Load having run first. The built-in folder menu
        /// controls that follow go through TryInvalidateControlMso.
        /// </summary>
        public void InvalidateFolderContextMenuItems() 
        {
            _ribbon.InvalidateControl("SyncAccount");
            _ribbon.InvalidateControl("SearchHost");
            _ribbon.InvalidateControl("ViewInBrowser");
            _ribbon.InvalidateControl("ChangeItemView");

            TryInvalidateControlMso("WebOpenInNewWindow");  // Documented as unsupported for InvalidateControlMso, but seems to work and others do too https://msdn.microsoft.com/en-us/library/office/microsoft.office.core.irichtextribbonul.invalidatecontrolmso%28v=office.11%29.aspx
            TryInvalidateControlMso("NewFolder");
            TryInvalidateControlMso("RenameThisFolder");
            TryInvalidateControlMso("CopyThisFolder");
            TryInvalidateControlMso("MoveThisFolder");
            TryInvalidateControlMso("DeleteThisFolder");
            TryInvalidateControlMso("MarkAllAsRead");
            TryInvalidateControlMso("ThreadCompressFolderWithIcon");
            TryInvalidateControlMso("DeleteAll");
            TryInvalidateControlMso("ToggleFolderShowInFavorites");
            TryInvalidateControlMso("FolderPropertiesContext");
            TryInvalidateControlMso("ToggleHeaderState");
            TryInvalidateControlMso("OpenInWebBrowser");
            TryInvalidateControlMso("NewInlineFolder");
            TryInvalidateControlMso("NewCalendar");
            TryInvalidateControlMso("AddNewRssFeed");
            TryInvalidateControlMso("ImportOpml");
            TryInvalidateControlMso("UnselectCalendar");
            TryInvalidateControlMso("SelectCalendar");
            TryInvalidateControlMso("OverlayCalendar");
            TryInvalidateControlMso("ColorPickerCalendar");
            TryInvalidateControlMso("RecoverDeletedItems");
            TryInvalidateControlMso("EmptyFolder");
            TryInvalidateControlMso("AddToPublicFolderFavorites");
            TryInvalidateControlMso("ImapFolders");
            TryInvalidateControlMso("SortFoldersAtoZ");
            TryInvalidateControlMso("MoveUp");
            TryInvalidateControlMso("MoveDown");
            TryInvalidateControlMso("SyncMarkedFolderItems");
            TryInvalidateControlMso("ContextMenuSyncAllMarked");
            TryInvalidateControlMso("ShareNavigationPaneFolder");
            TryInvalidateControlMso("SendCalendar");
            TryInvalidateControlMso("ShareCalendarFolder");
            TryInvalidateControlMso("PublishExchangeCalendar");
            TryInvalidateControlMso("ConfigExchangePublishedCalendar");
            TryInvalidateControlMso("WebCalendarPublishToWebdav");
            TryInvalidateControlMso("WebCalendarSendInvitiation");
            TryInvalidateControlMso("ShareJournalFolder");
            TryInvalidateControlMso("ShareContactsFolder");
            TryInvalidateControlMso("ShareTaskFolder");
            TryInvalidateControlMso("ShareNotesFolder");
            TryInvalidateControlMso("ShareMailFolder");
            TryInvalidateControlMso("SharingPermissions"); // Documented as unsupported for InvalidateControlMso, but seems to work and others do too https://msdn.microsoft.com/en-us/library/office/microsoft.office.core.irichtextribbonul.invalidatecontrolmso%28v=office.11%29.aspx
            TryInvalidateControlMso("RemoveCalendarFromServer");
            TryInvalidateControlMso("CustomizeSearchFolder");

        }

        /// <summary>
        /// For a single selected item: both copy-link buttons plus the built-in single-item context
        /// menu controls, including the reply, flag, categorize, quick step, rules and junk
        /// entries.
        /// </summary>
        public void InvalidateItemContextMenuItems()
        {
            _ribbon.InvalidateControl("ButtonCopyLinkToClipboard");
            _ribbon.InvalidateControl("ButtonCopyLinkToClipboard3");

            TryInvalidateControlMso("MarkHeaderForDownload");
            TryInvalidateControlMso("UnmarkHeaderForDownload");
            TryInvalidateControlMso("Copy");
            TryInvalidateControlMso("FilePrintQuick");
            TryInvalidateControlMso("AcceptTask");
            TryInvalidateControlMso("DeclineTask");
            TryInvalidateControlMso("RssShareThisFeed");
            TryInvalidateControlMso("RssDownloadContentGallery");
            TryInvalidateControlMso("AcceptInvitation");
            TryInvalidateControlMso("TentativeAcceptInvitation");
            TryInvalidateControlMso("DeclineInvitation");
            TryInvalidateControlMso("ViewAppointmentInCalendar");
            TryInvalidateControlMso("PostReply");
            TryInvalidateControlMso("Reply");
            TryInvalidateControlMso("ReplyAll");
            TryInvalidateControlMso("Forward");
            TryInvalidateControlMso("CustomActionsMenu");
            TryInvalidateControlMso("CustomActionsGallery");
            TryInvalidateControlMso("VoteMenu");
            TryInvalidateControlMso("VotingGallery");
            TryInvalidateControlMso("MarkAsRead");
            TryInvalidateControlMso("MarkAsUnread");
            TryInvalidateControlMso("CategorizeMenu");
            TryInvalidateControlMso("ClearAllCategories");
            TryInvalidateControlMso("CategorizeGallery");
            TryInvalidateControlMso("AllCategories");
            TryInvalidateControlMso("SetCategoryQuickClick");
            TryInvalidateControlMso("FollowUpMenu");
            TryInvalidateControlMso("FlagToday");
            TryInvalidateControlMso("FlagTomorrow");
            TryInvalidateControlMso("FlagThisWeek");
            TryInvalidateControlMso("FlagNextWeek");
            TryInvalidateControlMso("FlagNoDate");
            TryInvalidateControlMso("FlagCustom");
            TryInvalidateControlMso("FlagMessage");
            TryInvalidateControlMso("AddReminder");
            TryInvalidateControlMso("TagMarkComplete");
            TryInvalidateControlMso("ClearFlag");
            TryInvalidateControlMso("SetFlagQuickClick");
            TryInvalidateControlMso("PolicyTagsMenu");
            TryInvalidateControlMso("ArchivePolicyTagsGallery");
            TryInvalidateControlMso("RetentionPolicyTagsGallery");
            TryInvalidateControlMso("AllRetentionPolicyTags");
            TryInvalidateControlMso("FolderPolicyRetentionGallery");
            TryInvalidateControlMso("RetentionExpiringQuickSearch");
            TryInvalidateControlMso("FindAllRelatedMenu");
            TryInvalidateControlMso("FindRelatedMessages");
            TryInvalidateControlMso("FindMessagesFromSender");
            TryInvalidateControlMso("QuickSearchRelatedCategories");
            TryInvalidateControlMso("QuickStepsMenuGallery");
            TryInvalidateControlMso("QuickStepNewMenu");
            TryInvalidateControlMso("QuickStepTemplateMoveToFolder");
            TryInvalidateControlMso("QuickStepTemplateCategorizeAndMove");
            TryInvalidateControlMso("QuickStepTemplateFlagAndMove");
            TryInvalidateControlMso("QuickStepTemplateNewEmail");
            TryInvalidateControlMso("QuickStepTemplateForward");
            TryInvalidateControlMso("QuickStepTemplateNewMeeting");
            TryInvalidateControlMso("CreateQuickStep");
            TryInvalidateControlMso("ManageQuickSteps");
            TryInvalidateControlMso("InfopathFormActionsMenu");
            TryInvalidateControlMso("InfopathExportForms");
            TryInvalidateControlMso("MergeForms");
            TryInvalidateControlMso("InfopathExportToExcel");
            TryInvalidateControlMso("AlwaysMoveToFolder");
            TryInvalidateControlMso("CreateMailRule");
            TryInvalidateControlMso("RulesAndAlerts");
            TryInvalidateControlMso("MoveToFolderGallery");
            TryInvalidateControlMso("MoveToFolder");
            TryInvalidateControlMso("CopyToFolder");
            TryInvalidateControlMso("AlwaysMoveConversation");
            TryInvalidateControlMso("StopMovingConversation");
            TryInvalidateControlMso("MoveToOneNote");
            TryInvalidateControlMso("IgnoreConversation");
            TryInvalidateControlMso("JunkMenu");
            TryInvalidateControlMso("JunkEmailAddToBlockedSendersList");
            TryInvalidateControlMso("JunkEmailAddToSafeSendersList");
            TryInvalidateControlMso("JunkEmailAddToSafeDomainList");
            TryInvalidateControlMso("JunkEmailAddToSafeRecipientsList");
            TryInvalidateControlMso("JunkEmailMarkAsNotJunk");
            TryInvalidateControlMso("JunkEmailOptions");
            TryInvalidateControlMso("ImapUndelete");
            TryInvalidateControlMso("Delete");
        }

        /// <summary>
        /// For several selected items: the same copy-link buttons, plus a smaller built-in set that
        /// adds OpenSelectedItems and ThreadCompressThread and leaves out reply, invitation and
        /// junk entries.
        /// </summary>
        public void InvalidateMultiItemContextMenuItems()
        {
            _ribbon.InvalidateControl("ButtonCopyLinkToClipboard");
            _ribbon.InvalidateControl("ButtonCopyLinkToClipboard3");

            TryInvalidateControlMso("OpenSelectedItems");
            TryInvalidateControlMso("Copy");
            TryInvalidateControlMso("FilePrintQuick");
            TryInvalidateControlMso("Forward");
            TryInvalidateControlMso("MarkAsRead");
            TryInvalidateControlMso("MarkAsUnread");
            TryInvalidateControlMso("CategorizeMenu");
            TryInvalidateControlMso("ClearAllCategories");
            TryInvalidateControlMso("CategorizeGallery");
            TryInvalidateControlMso("AllCategories");
            TryInvalidateControlMso("SetCategoryQuickClick");
            TryInvalidateControlMso("FollowUpMenu");
            TryInvalidateControlMso("FlagToday");
            TryInvalidateControlMso("FlagTomorrow");
            TryInvalidateControlMso("FlagThisWeek");
            TryInvalidateControlMso("FlagNextWeek");
            TryInvalidateControlMso("FlagNoDate");
            TryInvalidateControlMso("FlagCustom");
            TryInvalidateControlMso("FlagMessage");
            TryInvalidateControlMso("AddReminder");
            TryInvalidateControlMso("TagMarkComplete");
            TryInvalidateControlMso("ClearFlag");
            TryInvalidateControlMso("SetFlagQuickClick");
            TryInvalidateControlMso("PolicyTagsMenu");
            TryInvalidateControlMso("ArchivePolicyTagsGallery");
            TryInvalidateControlMso("RetentionPolicyTagsGallery");
            TryInvalidateControlMso("AllRetentionPolicyTags");
            TryInvalidateControlMso("FolderPolicyRetentionGallery");
            TryInvalidateControlMso("RetentionExpiringQuickSearch");
            TryInvalidateControlMso("QuickStepsMenuGallery");
            TryInvalidateControlMso("QuickStepNewMenu");
            TryInvalidateControlMso("QuickStepTemplateMoveToFolder");
            TryInvalidateControlMso("QuickStepTemplateCategorizeAndMove");
            TryInvalidateControlMso("QuickStepTemplateFlagAndMove");
            TryInvalidateControlMso("QuickStepTemplateNewEmail");
            TryInvalidateControlMso("QuickStepTemplateForward");
            TryInvalidateControlMso("QuickStepTemplateNewMeeting");
            TryInvalidateControlMso("CreateQuickStep");
            TryInvalidateControlMso("ManageQuickSteps");
            TryInvalidateControlMso("InfopathFormActionsMenu");
            TryInvalidateControlMso("InfopathExportForms");
            TryInvalidateControlMso("MergeForms");
            TryInvalidateControlMso("InfopathExportToExcel");
            TryInvalidateControlMso("AlwaysMoveToFolder");
            TryInvalidateControlMso("CreateMailRule");
            TryInvalidateControlMso("RulesAndAlerts");
            TryInvalidateControlMso("MoveToFolderGallery");
            TryInvalidateControlMso("MoveToFolder");
            TryInvalidateControlMso("CopyToFolder");
            TryInvalidateControlMso("AlwaysMoveConversation");
            TryInvalidateControlMso("StopMovingConversation");
            TryInvalidateControlMso("IgnoreConversation");
            TryInvalidateControlMso("ThreadCompressThread");
            TryInvalidateControlMso("Delete");

        }

        /// <summary>
        /// The explorer selection count chooses the set. One item refreshes the single-item menu,
        /// two or more refresh the multi-item menu, and a null or empty selection refreshes
        /// nothing. It returns false in every case, so its work lies in the invalidation side
        /// effect.
        /// </summary>
        public bool OnItemContextMenuDisplay(IRibbonControl control)
        {
            var selection = HostApp.ActiveExplorer.Selection;
            if (selection != null && selection.Count > 0)
            {
                if (selection.Count == 1)
                {
                    InvalidateItemContextMenuItems();
                }
                else
                {
                    InvalidateMultiItemContextMenuItems();
                }

            }
            return false;
        }

        /// <summary>
        /// Refreshes the folder menu controls each time Outlook calls this, and returns false in
        /// every case.
        /// </summary>
        public bool OnFolderContextMenuDisplay(IRibbonControl control)
        {
            InvalidateFolderContextMenuItems();
            return false;
        }

        /// <summary>
        /// Refreshes the store menu controls each time Outlook calls this, and returns false in
        /// every case.
        /// </summary>
        public bool OnStoreContextMenuDisplay(IRibbonControl control)
        {
            InvalidateStoreContextMenuItems();
            return false;
        }

        /// <summary>
        /// Unconditionally true; the mail tab is never hidden by this callback.
        /// </summary>
        public bool IsTabMailVisible(IRibbonControl control)
        {
            return true;
        }

        /// <summary>
        /// Determines whether is search host visible menu.
        /// </summary>
        /// <returns></returns>
        public bool IsSearchHostVisible(Microsoft.Office.Interop.Outlook.Folder folder=null)
        {
            // True when the folder's content item is a root, or when its SyncEngine entry is a
            // subsite. Any failure along the way, such as no active explorer or a missing entry,
            // ends in false.
            bool result = false;
            try
            {
                Microsoft.Office.Interop.Outlook.Folder currentFolder = (Microsoft.Office.Interop.Outlook.Folder)HostApp.ActiveExplorer.CurrentFolder;
                // A passed folder overrides the explorer's folder. The active explorer is still
                // read first, though, so a failure there also yields false even when a folder is
                // given.
                if (folder != null)
                    currentFolder = folder;

                // Checking Contains before the indexer makes an unknown entry id give false
                // without a lookup.
                if (ContentManager.Instance.Contains(currentFolder.EntryID))
                {
                    IContentItem item = ContentManager.Instance[currentFolder.EntryID];
                    if (item != null)
                    {
                        // True for a root item, or when the SyncEngine entry is a subsite engine
                        // item.
                        result = result || item.IsRoot;

                        if (item.Contains(StorageTypes.SyncEngine))
                        {
                            ISyncEngineItem engineItem = item[StorageTypes.SyncEngine] as ISyncEngineItem;
                            // If that entry is not an ISyncEngineItem, engineItem is null. The
                            // resulting exception is caught and reported as false.
                            result = result || engineItem.IsSubSite;
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        #endregion

        #region Private Member

        /// <summary>
        /// Reentry guard for GetAvailableItemViews; it is true only while a menu build is being
        /// awaited.
        /// </summary>
        private bool _isGetAvailableItemViewsInProgress = false;

        private PinModeType PinMode;
        private SwitchOfflinePropertModeType SwitchOfflinePropertyMode;


        #endregion

        #region Methods

        /// <summary>
        /// Outlook calls this for dynamic menu content and gets back the menu XML, or an empty
        /// string when a build is already running or the timeout wins.
        /// </summary>
        public string GetAvailableItemViews(IRibbonControl control)
        {
            if (!_isGetAvailableItemViewsInProgress)  //This protection is to handle the case when the context menu is opened twice in a row. Apparently Outlook cached the first XML result
                                                      //and showed it in the second opening of the menu which was missing anything. 
            {
                // The flag is set before any work and cleared once the result is computed or the
                // lookup fails. A second request that arrives while the first is still running
                // gets an empty string. An escaping exception also clears the flag, so later
                // calls are not blocked.
                _isGetAvailableItemViewsInProgress = true;
                try
                {
                // The control's context is tried first; if it is not a Folder, the active
                // explorer's current folder is used.
                Microsoft.Office.Interop.Outlook.Folder folder = control.Context as Microsoft.Office.Interop.Outlook.Folder;
                /*  some reason using the active explorer when viewing other user's calendar, returned null as the folder
                to combact this issue the active explorer current folder is checked and used if there is an issue when
                getting it from the context.  */
                if (folder == null)
                    folder = HostApp.ActiveExplorer.CurrentFolder as Microsoft.Office.Interop.Outlook.Folder;

                // The menu build races an eight-second delay whose continuation yields an empty
                // string. Unwrap gives the winner's result, and .Result blocks the calling thread
                // for at most that long. A build that loses keeps running, and its result is
                // discarded. A build that faults first makes .Result throw an AggregateException,
                // and the finally block still clears the flag.
                return Task.WhenAny(GetChangeItemViewMenuItems(folder, control.Id, "OnChangeItemViewClick"),
                                   Task.Delay(TimeSpan.FromSeconds(8)).ContinueWith(t => string.Empty)).Unwrap().Result;
                }
                finally
                {
                    _isGetAvailableItemViewsInProgress = false;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes a menu element holding a leading separator. View items are added only when the
        /// folder's content item has a SyncEngineItem in its Engine slot with a non-null StoreItem;
        /// otherwise the menu holds just the separator. Because the method is async, exceptions
        /// such as a null folder at the EntryID lookup come out through the returned task, and the
        /// caller's .Result rethrows them.
        /// </summary>
        private async Task<string> GetChangeItemViewMenuItems(Microsoft.Office.Interop.Outlook.Folder folder, string controlId, string actionTarget)
        {

            StringWriter txtWriter = new StringWriter();

            XmlTextWriter writer = new XmlTextWriter(txtWriter);

            // Dynamic menu content must be a menu element in the Office customui namespace for
            // Outlook to accept it.
            writer.WriteStartElement("menu", "http://schemas.microsoft.com/office/2006/01/customui");

            AddMenuSeparator(writer, "changeviewsep1");

            IContentItem contentItem = ContentManager.Instance[folder.EntryID];

            if (contentItem != null &&
                contentItem[StorageTypes.Engine] is SyncEngineItem &&
                ((SyncEngineItem)contentItem[StorageTypes.Engine]).StoreItem != null)
            {
                var item = ((SyncEngineItem)contentItem[StorageTypes.Engine]).StoreItem.Field; //This can't fail due to the checks above
                // While Hermes is still preparing views for this item, one placeholder item is
                // written with Strings.Message_RetrievingViews for both of its texts, and no views
                // are fetched.
                if (HermesManager.Instance.IsPreparingViews(item.getId()))
                {
                    AddMenuItem(writer, controlId + "-DisabledMessage", Strings.Message_RetrievingViews, Strings.Message_RetrievingViews, controlId, actionTarget, "BLAA", false);
                }
                else
                {
                    // The default view id is resolved from the item or its parent and passed on,
                    // so the returned list can mark which view is the default.
                    int defaultViewId = HermesManager.Instance.GetApplicationDefaultViewIdForItemOrParent(item);

                    // ConfigureAwait(false) lets the rest run on a pool thread. Resuming on the
                    // captured UI context would stall, because GetAvailableItemViews blocks that
                    // thread on .Result, and the menu would be empty once the eight-second delay
                    // won.
                    var views = await HermesManager.Instance.GetViewsForItem(item, defaultViewId).ConfigureAwait(false);

                    // The list is sorted in place, ignoring case with invariant culture, so names
                    // such as "beta", "Alpha" and "Gamma" come out as Alpha, beta, Gamma.
                    views.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.InvariantCultureIgnoreCase));

                    foreach (ItemView view in views)
                    {
                        // Item ids combine the control id and the view id, so control
                        // "ChangeItemView" with view 42 gives "ChangeItemView-42". Only the
                        // default view gets the "AcceptInvitation" image argument; all others get
                        // null.
                        AddMenuItem(writer, controlId + "-" + view.Id, view.Name, view.Name, controlId, actionTarget, view.IsDefault ? "AcceptInvitation" : null, true);
                    }
                    // Records how many views were listed, including zero when the item has none.
                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.DataViewsRetrievedCount, views.Count));
                }
            }

            // Closing the menu element and flushing must come before reading the StringWriter, or
            // buffered output would be missing from the returned XML.
            writer.WriteEndElement();
            writer.Flush();
            return txtWriter.ToString(); ;
        }

        /// <summary>
        /// Called when content control is constructing html text. Called to select one from a context menu
        /// of site connection profiles when user wants to add new site.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>        
        public string GetAddSiteAddProviderItems(IRibbonControl control)
        {
            // The menu content is built by GetAddSiteAddProviderMenuItems from the requesting
            // control's id and the handler name OnAddSiteAddProviderClick.
            return GetAddSiteAddProviderMenuItems(control.Id, "OnAddSiteAddProviderClick");
        }

        #endregion
    }
}
