/*
 * Supplies the Outlook ribbon callbacks for loading custom UI XML, choosing tooltip text and
 * deciding whether buttons apply to the current folder or selection. The customUI XML for each
 * Outlook ribbon ID is read from a resource embedded in the add-in assembly. Screen tips and super
 * tips are picked by control ID, with the control Tag as a fallback for dynamically generated menu
 * items; the copy button texts also depend on UploadManager's current upload mode, read each time
 * Office asks. The state checks turn an Outlook folder or selection into an entry ID and look it
 * up in the ContentManager singleton to read attributes, special-folder status or the remote sync
 * item. The send-by-mail click downloads the selected items, copies them into a temporary folder,
 * attaches the copies to a new mail item and shows it.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using Resources = Galsarel.General.Resources;
using ContentManager = Galsarel.General.ContentManager;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Galsarel.General;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Notifications.Interfaces;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.Upload;
using Galsarel.Hermes.Interfaces.Enums;
using Galsarel.Auth;
using Galsarel.Diagnostics.Client;
using Galsarel.Outlook.UI;
using Galsarel.Outlook.Utilities;

namespace Galsarel.Outlook
{
    public partial class Ribbon : Microsoft.Office.Core.IRibbonExtensibility
    {
        #region Properties

        #region ShowFooter

        /// <summary>
        /// Turns the object into an entry ID and returns true only when the matching content item's
        /// remote sync item has an account whose provider display name is exactly "Dropbox". An
        /// object of any other type, an unknown entry ID or an exception while resolving the ID all
        /// give false.
        /// </summary>
        private bool IsItemForDropbox(object outlookObject)
        {
            bool isDropboxProvider = false;
            string itemEntryID = string.Empty;

            try
            {
                //Get entry id based on selected files or folder
                if (outlookObject is Folder)
                {
                    itemEntryID = (outlookObject as Folder).EntryID;
                }
                else if (outlookObject is DocumentItem)
                {
                    itemEntryID = (outlookObject as DocumentItem).EntryID;
                }
                else if (outlookObject is Selection)
                {
                    // For a selection the entry ID comes from the explorer's current folder, not
                    // from the selected items. It is used only when that folder lives in a
                    // Galsarel store and lies outside the special folder hierarchy.
                    Selection selectedItems = outlookObject as Selection;
                    if (selectedItems != null)
                    {
                        Explorer exp = selectedItems.Parent as Explorer;

                        if (exp != null &&
                            exp.CurrentFolder != null &&
                            PSTManager.Instance.IsGalsarelStore(exp.CurrentFolder.Store) &&
                            !PSTManager.Instance.IsInSpecialFolderHierarchy((Folder)exp.CurrentFolder))
                            itemEntryID = exp.CurrentFolder.EntryID;
                    }

                }
            }
            catch (System.Exception)
            {
                // An empty ID makes the lookup below skip, so any failure while resolving ends in
                // false.
                itemEntryID = string.Empty;
            }

            //try getting item from Galsarel
            if (!string.IsNullOrEmpty(itemEntryID) &&
                ContentManager.Instance.Contains(itemEntryID))
            {
                IContentItem galsarelItem = ContentManager.Instance[itemEntryID];
                if (galsarelItem != null)
                {
                    // The as-cast gives null when the remote entry is missing or is not a
                    // SyncEngineItem, and the Dropbox check is then skipped.
                    SyncEngineItem syncEngineItem = galsarelItem[StorageTypes.Remote] as SyncEngineItem;
                    if (syncEngineItem != null)
                    {
                        if (syncEngineItem.StoreItem != null)
                        {
                            if (syncEngineItem.StoreItem.Field != null)
                            {
                                // An ordinal, case-sensitive comparison against the provider's
                                // display name after std_str turns it into a .NET string.
                                if (syncEngineItem.StoreItem.Field.getAccount().getProvider().getDisplayName().std_str() == "Dropbox")
                                {
                                    isDropboxProvider = true;
                                }
                            }
                        }


                        // Release runs whenever a sync item was obtained, including when StoreItem
                        // or Field is null and the provider check never ran.
                        syncEngineItem.Release(false);
                    }
                }
            }
            return isDropboxProvider;
        }

        /// <summary>
        /// Returns false only when the folder maps to a content item flagged as a special folder,
        /// or when any step throws. A folder that ContentManager does not know counts as enabled.
        /// </summary>
        private bool IsSearchHostEnabled(Folder folder)
        {
            bool returnValue = true;
            try
            {
                // The active explorer's current folder is the default, and a non-null argument
                // replaces it. If both end up null, reading EntryID throws and the catch returns
                // false.
                Folder currentfolder = HostAddIn.ActiveExplorer.CurrentFolder as Folder;
                if (folder != null)
                {
                    currentfolder = folder;
                }

                if (ContentManager.Instance.Contains(currentfolder.EntryID))
                {

                    IContentItem folderContentItem = ContentManager.Instance[currentfolder.EntryID];

                    if (folderContentItem != null)
                    {
                        returnValue = !folderContentItem.IsSpecialFolder;
                    }

                }
            }
            catch (System.Exception)
            {
                returnValue = false;

            }



            return returnValue;
        }
        #endregion

        #region ShowAddStreamButton

        /// <summary>
        /// Gives true for any argument, null included.
        /// </summary>
        private bool IsAddNewFolderEnabled(Folder folder)
        {

            return true;
        }

        #endregion

        #region ShowRemoveStreamButton

        /// <summary>
        /// Needs a non-null folder that ContentManager knows and PSTManager reports as a specific
        /// stream folder. Only then is the System attribute checked, so every other folder gives
        /// false.
        /// </summary>
        private bool IsRemoveStreamEnabled(Folder folder)
        {
            bool returnValue = false;
            if (folder == null || !ContentManager.Instance.Contains(folder.EntryID) || !PSTManager.Instance.IsSpecificStreamFolder(folder))
            {
                return false;
            }

            IContentItem folderContentItem = ContentManager.Instance[folder.EntryID];
            // A stream folder without a System attribute keeps the false default.
            if (folderContentItem.Attributes.ContainsType(AttributeTypes.System))
            {
                // True only for a local stream that is not the Recents system stream. For example,
                // a local stream named with the Recents string still gives false and cannot be
                // removed.
                returnValue = ((StreamAttribute)folderContentItem.Attributes[AttributeTypes.System]).IsLocal && folderContentItem.Name != Resources.Strings.SystemStreamName_Recents;
            }

            return returnValue;
        }
        #endregion

        #endregion

        #region Methods

        #region onAction

        #region GetControlScreenTip

        ///<summary>
        /// Tooltips are based on Outlook's Screen Tips format
        /// source: https://msdn.microsoft.com/en-us/library/microsoft.office.core.irmscreentipssettings.aspx
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public string GetControlScreenTip(IRibbonControl control)
        {
            // Stays empty for any control ID or tag that no case matches, and Office then shows no
            // screen tip.
            string screenTip = string.Empty;
            switch (control.Id)
            {
                case "ChangeView":
                    screenTip = Resources.Strings.Ribbon_ScreenTip_ChangeView;
                    break;
                case "ButtonOptionsMailTab":
                case "ButtonOptionsGalsarelTab":
                    screenTip = Resources.Strings.Ribbon_ScreenTip_Options;
                    break;
                case "ButtonSendPlusFile":
                    screenTip = Resources.Strings.Ribbon_ScreenTip_SendPlusFile;
                    break;
                case "ButtonAttachFromSearch":
                    screenTip = Resources.Strings.Ribbon_ScreenTip_Attach;
                    break;
                case "ButtonSyncMailTab":
                case "ButtonSyncGalsarelTab":
                    // The sync and product-name texts come from AppStrings.Format by key, unlike
                    // the other cases, which read fixed Strings properties.
                    screenTip = Resources.AppStrings.Format("Ribbon_ScreenTip_Sync");
                    break;
                case "ButtonFeedbackMailTab":
                case "ButtonFeedbackGalsarelTab":
                    screenTip = Resources.Strings.Ribbon_ScreenTip_Feedback;
                    break;
                case "ProductRibbonGroupMailTab":
                case "ProductRibbonGroupGalsarelTab":
                    screenTip = Resources.AppStrings.Format("Generic_Product_Name");
                    break;
                case "ButtonMoveFile":
                case "ButtonMoveFile2":
                    screenTip = Resources.Strings.Ribbon_ScreenTip_Move;
                    break;
                case "ButtonCopyFileMailTab_Btn":
                case "ButtonCopyFileGalsarelTab_Btn":
                    // The main copy button's tip follows the upload mode. MoveToGalsarel shows the
                    // move text, AttachLink shows the copy-and-remove-attachments text, and any
                    // other mode shows the plain copy text.
                    if (UploadManager.Instance.UploadMode == UploadModeType.MoveToGalsarel)
                    {
                        screenTip = Resources.Strings.Ribbon_ScreenTip_Move;
                    }
                    else if (UploadManager.Instance.UploadMode == UploadModeType.AttachLink)
                    {
                        screenTip = Resources.Strings.Ribbon_ScreenTip_Copy_RemoveAttachments;
                    }
                    else
                    {
                        screenTip = Resources.Strings.Ribbon_ScreenTip_Copy;
                    }
                    break;
                // The selections menu entry maps the same three modes, but to the longer detail
                // strings.
                case "ButtonCopyFileMailTab_Selections":
                case "ButtonCopyFileGalsarelTab_Selections":
                    if (UploadManager.Instance.UploadMode == UploadModeType.MoveToGalsarel)
                    {
                        screenTip = Resources.Strings.Ribbon_ScreenTipDetail_Move;
                    }
                    else if (UploadManager.Instance.UploadMode == UploadModeType.AttachLink)
                    {
                        screenTip = Resources.Strings.Ribbon_ScreenTipDetail_Copy_RemoveAttachments;
                    }
                    else
                    {
                        screenTip = Resources.Strings.Ribbon_ScreenTipDetail_Copy;
                    }
                    break;
                case "ButtonCopyFileMailTab_Attachments":
                case "ButtonCopyFileGalsarelTab_Attachments":
                    screenTip = Resources.Strings.Ribbon_ScreenTipDetail_CopyAttachments;
                    break;
                case "ButtonGetNextGalsarelTab":
                    screenTip = Resources.Strings.Ribbon_Screentip_GetNext;
                    break;
                default:
                    // Items built at run time are recognised by their Tag rather than their ID,
                    // because their IDs are not among the fixed cases.
                    switch (control.Tag)
                    {
                        case "MoveToSharePointDynamicMenu":
                            screenTip = Resources.Strings.Ribbon_ScreenTip_Move;
                            break;
                        case "CopyToSharePointDynamicMenu":
                            screenTip = Resources.Strings.Ribbon_ScreenTip_Copy;
                            break;
                    }
                    break;
            }
            // Every call logs the requested control ID at debug level, whether or not a tip was
            // found.
            LocalLogger.Instance.Debug(control.Id);
            // These add-site IDs are checked after the switch, so they override whatever it chose.
            if (control.Id == "Str_ButtonOptionsMailTab-AddSite" || control.Id == "Str_ButtonOptionsGalsarelTab-AddSite")
            {
                screenTip = Resources.Strings.Title_AddSite;
            }
            return screenTip;
        }

        #endregion

        #region GetControlSuperTip

        ///<summary>
        /// Tooltips are based on Outlook's Screen Tips format
        /// source: https://msdn.microsoft.com/en-us/library/microsoft.office.core.irmscreentipssettings.aspx
        /// </summary>
        public string GetControlSuperTip(IRibbonControl control)
        {
            // Follows the same scheme as GetControlScreenTip but returns the detail text. The
            // switch has no cases for the _Selections and _Attachments IDs; copy-attachments text
            // is keyed on the CopyAttachments IDs instead, and this method writes no debug log.
            string superTip = string.Empty;
            switch (control.Id)
            {
                case "ChangeView":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_ChangeView;
                    break;
                case "ButtonSendPlusFile":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_SendPlusFile;
                    break;
                case "ButtonAttachFromSearch":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_Attach;
                    break;
                case "ButtonOptionsMailTab":
                case "ButtonOptionsGalsarelTab":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_Options;
                    break;
                case "ButtonSyncMailTab":
                case "ButtonSyncGalsarelTab":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_Sync;
                    break;
                case "ButtonFeedbackMailTab":
                case "ButtonFeedbackGalsarelTab":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_Feedback;
                    break;
                case "ProductRibbonGroupMailTab":
                case "ProductRibbonGroupGalsarelTab":
                    // The product group uses the product name for both the screen tip and the
                    // super tip.
                    superTip = Resources.AppStrings.Format("Generic_Product_Name");
                    break;
                case "ButtonCopyFileMailTab_Btn":
                case "ButtonCopyFileGalsarelTab_Btn":
                    // The main copy button's super tip uses the same upload-mode test as its
                    // screen tip, with each branch returning the detail string.
                    if (UploadManager.Instance.UploadMode == UploadModeType.MoveToGalsarel)
                    {
                        superTip = Resources.Strings.Ribbon_ScreenTipDetail_Move;
                    }
                    else if (UploadManager.Instance.UploadMode == UploadModeType.AttachLink)
                    {
                        superTip = Resources.Strings.Ribbon_ScreenTipDetail_Copy_RemoveAttachments;
                    }
                    else
                    {
                        superTip = Resources.Strings.Ribbon_ScreenTipDetail_Copy;
                    }
                    break;
                case "ButtonMoveFile":
                case "ButtonMoveFile2":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_Move;
                    break;
                case "CopyAttachmentsMailTab":
                case "CopyAttachmentsGalsarelTab":
                    superTip = Resources.Strings.Ribbon_ScreenTipDetail_CopyAttachments;
                    break;
                case "ButtonGetNextGalsarelTab":
                    superTip = Resources.Strings.Ribbon_Supertip_GetNext;
                    break;
                default:
                    // check if it is a dynamically generated menu
                    switch (control.Tag)
                    {
                        case "CopyToSharePointDynamicMenu":
                            superTip = Resources.Strings.Ribbon_ScreenTipDetail_Copy;
                            break;
                        case "MoveToSharePointDynamicMenu":
                            superTip = Resources.Strings.Ribbon_ScreenTipDetail_Move;
                            break;
                    }
                    break;
            }
            // The add-site override comes after the switch here too, so it wins over any earlier
            // match.
            if (control.Id == "Str_ButtonOptionsMailTab-AddSite" || control.Id == "Str_ButtonOptionsGalsarelTab-AddSite")
            {
                superTip = Resources.Strings.Label_AddSiteTooltip;
            }
            return superTip;
        }

        #endregion

        #region SendAttachmentByMailClick

        /// <summary>
        /// The attach flag on HermesManager is set before any other step, so it is already true
        /// while selections are read and files are downloaded.
        /// </summary>
        public async void SendAttachmentByMailClick(IRibbonControl control)
        {
            HermesManager.Instance.IsSendingAttachments = true;

            int count = 0;

            // The out count is the number of selected items and is recorded with the attach-email
            // gesture.
            var selections = GetSelectionAndCount(control, out count);

            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.Attach_Email_Click, count));

            // The folder has a fixed name under the user's temp path. A leftover copy is deleted
            // recursively first, so files from an earlier run cannot end up attached.
            var tempFolder = Path.Combine(Path.GetTempPath(), "TempGalsarelEngage");
            //Create a local folder.
            if (Directory.Exists(tempFolder)) { Directory.Delete(tempFolder, true); }
            Directory.CreateDirectory(tempFolder);
            List<string> downloadedFilesNames = null;
            try
            {
                // If downloading throws, the error is logged and shown, and the method returns
                // before any mail item exists.
                downloadedFilesNames = await AttachmentsManager.Instance.GetAttachmentsPaths(selections as Selection);
            }
            catch (System.Exception ex)
            {
                LoggingManager.Instance.Error(string.Format("Error in {0}: {1}  {2}", "SendAttachmentByMailClick", Resources.Strings.Label_CannotAccessFileError, ex.Message));
                AttachmentsManager.Instance.ShowAddAttachmentsError(Resources.Strings.Title_CouldNotAttachFile, Resources.Strings.Label_CannotAccessFileError);
                return;
            }
            // The mail item is created even when no paths came back. It is displayed only if at
            // least one attachment was added below.
            MailItem mailItem = HostAddIn.Application.CreateItem(OlItemType.olMailItem);

            if (downloadedFilesNames != null && downloadedFilesNames.Count > 0)
            {
                try
                {
                    //Save those files to the local folder and then attach from there.
                    var filesToAttach = GetCopiedPaths(tempFolder, downloadedFilesNames);

                    if (filesToAttach.Count > 0)
                    {
                        foreach (var path in filesToAttach)
                        {
                            FileInfo f = new FileInfo(path);
                            if (f.Exists)
                            {
                                // olByValue embeds the file's content in the message at position 1
                                // and uses the file name as the display name.
                                mailItem.Attachments.Add(path, OlAttachmentType.olByValue, 1, f.Name);
                            }
                            // Each copy is deleted right after it is attached, because the
                            // by-value attachment keeps its own content. A path whose file no
                            // longer exists is skipped.
                            f.Delete();
                        }
                    }

                    if (mailItem.Attachments.Count > 0)
                    {
                        mailItem.Display(false);
                    }

                }
                catch (COMException exception)
                {
                    LoggingManager.Instance.Error(string.Format("Error in {0}: {1}", "SendAttachmentByMailClick", exception.Message));

                    // The unchecked cast lets a status constant above int.MaxValue be compared
                    // with the signed ErrorCode. Only this status shows the too-large dialog;
                    // other COM errors are just logged.
                    if (exception.ErrorCode == unchecked((int)Galsarel.Outlook.Interfaces.Status.ERROR_ATTACHMENT_TOO_LARGE))
                    {
                        AttachmentsManager.Instance.ShowAddAttachmentsError(Resources.Strings.Title_CouldNotAttachFile, Resources.Strings.Label_AttachmentTooLargeError);
                    }
                }
                catch (System.Exception ex)
                {
                    LoggingManager.Instance.Error(string.Format("Error in {0}:\n{1}.", "SendAttachmentByMailClick", ex.Message));
                }
                finally
                {
                    // The finally block removes the temporary folder whether attaching succeeded,
                    // failed or threw.
                    if (Directory.Exists(tempFolder))
                    {
                        Directory.Delete(tempFolder, true);
                    }
                }
            }
        }
        #endregion

        #endregion

        #region GetCustomUI

        /// <summary>
        /// Office calls this with the ribbon ID of each window type. The explorer, mail compose and
        /// mail read windows map to three embedded XML resources, and any other ID gets an empty
        /// string, so no custom ribbon is added there.
        /// </summary>
        public string GetCustomUI(string ribbonID)
        {
            string ribbonXml = "";
            switch (ribbonID)
            {
                case "Microsoft.Outlook.Explorer":
                    ribbonXml = GetResourceText("Galsarel.Outlook.Ribbon.Ribbon.xml");
                    break;
                case "Microsoft.Outlook.Mail.Compose":
                    ribbonXml = GetResourceText("Galsarel.Outlook.Ribbon.InspectorRibbon.xml");
                    break;
                case "Microsoft.Outlook.Mail.Read":
                    ribbonXml = GetResourceText("Galsarel.Outlook.Ribbon.InspectorReadRibbon.xml");
                    break;
            }
            return ribbonXml;
        }

        #endregion

        #region GetResourceText

        /// <summary>
        /// Scans the assembly's manifest resource names, ignoring case, and returns the full text
        /// of the first match. It returns null when no name matches, so callers must accept a null
        /// result.
        /// </summary>
        private static string GetResourceText(string resourceName)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string[] resourceNames = executingAssembly.GetManifestResourceNames();
            for (int i = 0; i < resourceNames.Length; ++i)
            {
                if (string.Compare(resourceName, resourceNames[i], StringComparison.OrdinalIgnoreCase) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(executingAssembly.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #endregion
    }
}
