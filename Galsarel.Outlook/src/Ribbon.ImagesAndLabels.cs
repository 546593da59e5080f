/*
 * Supplies the ribbon's image and label callbacks and two helpers that decide whether the copy and
 * copy-attachments buttons are enabled. GetControlImage maps a control Id to a pack URI inside the
 * Galsarel.General assembly, converts that resource into a GDI+ bitmap and falls back to a logged
 * warning and null when loading fails. GetControlLabel maps the same kinds of Ids to localized
 * strings. Both callbacks change their result with the upload mode, the last sync login status and
 * the offline-property and pin state, so the ribbon shows current text and icons only when it
 * calls them again. The enable helpers count the current selection, check it against the upload
 * limit and, for the copy button, check whether the items are already inside the Galsarel
 * hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.UI.Controls;
using Galsarel.Hermes;
using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces.Enums;
using Galsarel.Outlook.Interfaces.Enums;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using Galsarel.General.Utilities;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Resources;
using System.Windows.Forms;
using Galsarel.Outlook.Upload;

namespace Galsarel.Outlook
{
	/// <summary>
	/// The class used to add a ribbon Galsarel addin to Outlook.
	/// </summary>
	public partial class Ribbon : IRibbonExtensibility
	{
        #region IRibbonExtensibility Interface

        /// <summary>
        /// Get the bitmap image for the specified button control.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public System.Drawing.Bitmap GetControlImage(IRibbonControl control)
        {
            // Move icons are used only when the local "UploadMode" setting equals "move", compared
            // without regard to case. A missing setting leaves null, which compares false, so copy
            // icons are shown. Labels take the mode from UploadManager rather than from this
            // setting.
            bool isMove = (Galsarel.General.Configuration.LocalSettings.Value("UploadMode", null)?.ToLowerInvariant() == "move");

            // This fallback icon stays in place for any Id that neither the prefix/suffix chain
            // below nor the switch after it matches.
            string uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/Default.png";

            // Options, about, sync and copy buttons appear once per tab (MailTab and GalsarelTab)
            // and in up to three explorer context menus, so the same 16px resource is repeated
            // across their Ids.
            if (control.Id == "Str_ButtonOptionsMailTab-LocalSettings")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/local-settings-16.png";
            }
            else if (control.Id == "Str_ButtonOptionsMailTab-AddSite")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/add-site-16.png";
            }
            else if (control.Id == "Str_ButtonOptionsMailTab-ExportSites")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/export-sites.png";
            }
            else if (control.Id == "Str_ButtonOptionsMailTab-Feedback")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/give-feedback-16.png";
            }
            else if (control.Id == "Str_ButtonOptionsMailTab-About")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/galsarel-16.png";
            }
            else if (control.Id == "Str_ButtonGetNextGalsarelTab-Refresh")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/galsarel-16.png";
            }
            else if (control.Id == "Str_ButtonOptionsGalsarelTab-LocalSettings")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/local-settings-16.png";
            }
            else if (control.Id == "Str_ButtonOptionsGalsarelTab-AddSite")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/add-site-16.png";
            }
            else if (control.Id == "Str_ButtonOptionsGalsarelTab-ExportSites")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/export-sites.png";
            }
            else if (control.Id == "Str_ButtonOptionsGalsarelTab-Feedback")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/give-feedback-16.png";
            }
            else if (control.Id == "Str_ButtonOptionsGalsarelTab-About")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/galsarel-16.png";
            }
            else if (control.Id == "Str_ButtonSyncMailTab-Sync")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-16.png";
            }
            else if (control.Id == "Str_ButtonSyncMailTab-Conflict")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-issues-16.png";
            }
            else if (control.Id == "Str_ButtonSyncMailTab-HideSync")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/show-hide-syncpanel-16.png";
            }
            else if (control.Id == "Str_ButtonSyncMailTab-ShowSync")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/show-hide-syncpanel-16.png";
            }
            else if (control.Id == "Str_ButtonSyncMailTab-AutoSync" || control.Id == "Str_ButtonSyncGalsarelTab-AutoSync")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/auto-sync-16.png";
            }
            else if (control.Id == "Str_ButtonSyncGalsarelTab-Sync")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-16.png";
            }
            else if (control.Id == "Str_ButtonSyncGalsarelTab-Conflict")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-issues-16.png";
            }
            else if (control.Id == "Str_ButtonSyncGalsarelTab-HideSync")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/show-hide-syncpanel-16.png";
            }
            else if (control.Id == "Str_ButtonSyncGalsarelTab-ShowSync")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/show-hide-syncpanel-16.png";
            }
            else if (control.Id == "ButtonCopyFileMailTab_Attachments")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-16.png";
            }
            else if (control.Id == "ButtonCopyFileMailTab_Selections")
            {
                // The selection button switches between the move and copy icons on isMove. Every
                // other selection entry in this chain uses the same rule.
                uri = isMove ? "pack://application:,,,/Galsarel.General;component/Graphics/png/move-selection-16.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-16.png";
            }
            else if (control.Id == "ButtonCopyFileGalsarelTab_Attachments")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-16.png";
            }
            else if (control.Id == "ButtonCopyFileGalsarelTab_Selections")
            {
                uri = isMove ? "pack://application:,,,/Galsarel.General;component/Graphics/png/move-selection-16.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-16.png";
            }
            else if (control.Id == "Str_ButtonCopyFileExplorerContext-CopyAttachments")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-16.png";
            }
            else if (control.Id == "Str_ButtonCopyFileExplorerContext-CopySelection")
            {
                uri = isMove ? "pack://application:,,,/Galsarel.General;component/Graphics/png/move-selection-16.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-16.png";
            }
            else if (control.Id == "Str_ButtonCopyFileExplorerContext2-CopyAttachments")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-16.png";
            }
            else if (control.Id == "Str_ButtonCopyFileExplorerContext2-CopySelection")
            {
                uri = isMove ? "pack://application:,,,/Galsarel.General;component/Graphics/png/move-selection-16.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-16.png";
            }
            else if (control.Id == "Str_ButtonCopyFileExplorerContext3-CopyAttachments")
            {
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-16.png";
            }
            else if (control.Id == "Str_ButtonCopyFileExplorerContext3-CopySelection")
            {
                uri = isMove ? "pack://application:,,,/Galsarel.General;component/Graphics/png/move-selection-16.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-16.png";
            }
            else if (control.Id.StartsWith("Str_ButtonAttachFromSearch"))
            {
                // The chain is tested in order, so the prefix test wins over the suffix tests. For
                // example, an Id "Str_ButtonAttachFromSearchDropbox" stops here and gets the
                // SharePoint icon, not the Dropbox one.
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sharepoint-24.png";
            }
            else if (control.Id.EndsWith("Dropbox"))
            {
                // Any Id ending in "Dropbox" that none of the exact matches above caught gets the
                // 24px Dropbox icon.
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/dropbox-24.png";
            }
            else if (control.Id.EndsWith("SharePoint"))
            {
                // This suffix test also catches Ids such as "ButtonOpenInSharePoint", which has no
                // case in the switch below, so it keeps this icon.
                uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sharepoint-24.png";
            }
            // This switch runs after the if-chain whatever the chain chose. Its cases match whole
            // Ids, mostly 48px or 32px group buttons, and they overwrite uri only for those Ids.
            // Unmatched Ids keep the chain's result.
            switch (control.Id)
            {
                case "ButtonOptionsMailTab":
                case "ButtonOptionsGalsarelTab":  
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/local-settings-48.png";
                    break;
                case "ButtonSendPlusFile":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/send-file-48.png";
                    break;
                case "ButtonAttachFromSearch":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-48.png";
                    break;
                case "ButtonMoveFile":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-48.png";
                    break;
                case "ButtonCopyFileMailTab_Btn":
                case "ButtonCopyFileGalsarelTab_Btn":
                case "ButtonCopyAttachments":
                case "ButtonCopyAttachments2":
                    uri = isMove ? "pack://application:,,,/Galsarel.General;component/Graphics/png/move-selection-48.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-48.png";
                    break;
                case "CopyAttachmentsMailTab":
                case "CopyAttachmentsGalsarelTab":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-48.png";
                    break;
                case "ButtonSyncMailTab":
                case "ButtonSyncGalsarelTab":
                    // This callback also updates the shared NoteUrgency field. A failed last login
                    // forces High, which shows the login icon. Once the login status is true
                    // again, a leftover High drops to Normal, so the icon returns to the info
                    // state without another notification.
                    if (HermesManager.Instance.LastLoginStatus == false)
                        this.NoteUrgency = NoteUrgency.High;
                    else if (this.NoteUrgency == NoteUrgency.High) // .LastLoginStatus has been reset since last sync login failure
                        this.NoteUrgency = NoteUrgency.Normal;
                    // Each urgency level has its own 48px sync icon. For example, a successful
                    // login with NoteUrgency at Warning shows sync-warn-48.
                    switch (this.NoteUrgency)
                    {
                        case NoteUrgency.Debug:
                            uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-debug-48.png";
                            break;
                        case NoteUrgency.Normal:
                            uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-info-48.png";
                            break;
                        case NoteUrgency.Warning:
                            uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-warn-48.png";
                            break;
                        case NoteUrgency.Alert:
                            uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-alert-48.png";
                            break;
                        case NoteUrgency.Critical:
                            uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-critical-48.png";
                            break;
                        case NoteUrgency.High:
                            uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-login-48.png";
                            break;
                        // Any other urgency leaves uri as it was before the switch. For these two
                        // Ids that is the default icon, because no test in the chain matches them.
                        default:
                            break;
                    }
                    break;
                case "ButtonFeedbackMailTab":
                case "ButtonFeedbackGalsarelTab":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/Default.png";
                    break;
                case "ButtonCopyFileExplorerContext":
                case "ButtonCopyFileExplorerContext2":
                case "ButtonCopyFileExplorerContext3":
                    // These context-menu parents show the same move or copy selection icon as
                    // their child entries, chosen by isMove.
                    uri = isMove ? "pack://application:,,,/Galsarel.General;component/Graphics/png/move-selection-16.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-selection-16.png";
                    break;
                case "SyncAccount": 
					uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/sync-32.png";
                    break;
                case "ViewInBrowser":                  
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/view-in-browser-32.png";
                    break;
                case "ViewInBrowser2":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/view-in-browser-32.png";
                    break;   
                case "SearchHost":
					uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/search-32.png";
                    break;
                case "AddNewFolder":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/add-folder-16.png";
                    break;
                case "ChangeView":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/view-in-browser-32.png";
                    break;
                case "ButtonGetNextGalsarelTab":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/play-32.png";
                    break;
                case "ChangeItemView":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/change-sp-view-16.png";
                    break;
                case "ChangeItemView2":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/change-sp-view-64.png";
                    break;
                case "PinOrUnpinLocation":
                    // The icon follows the folder the control was invoked on. Its EntryID is
                    // checked against the streams folder, so the same button shows unpin for a
                    // folder under it and pin for any other folder.
                    uri = IsUnderStreamsFolder(control.Context.EntryID) ? "pack://application:,,,/Galsarel.General;component/Graphics/png/unpin-location.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/pin-location.png";
                    break;
                case "GoToLocation":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/go-to-location-16.png";
                    break;
                case "SwitchOfflineProperty":
                    // The icon shows the action the button will perform. In SwitchOfflineFalse
                    // mode it offers removal from local storage, and in any other mode it offers
                    // download.
                    uri = (SwitchOfflinePropertyMode == SwitchOfflinePropertModeType.SwitchOfflineFalse) ? "pack://application:,,,/Galsarel.General;component/Graphics/png/removefromlocal.png" : "pack://application:,,,/Galsarel.General;component/Graphics/png/download.png";
                    break;
                case "ButtonCopyLinkToClipboard":
                case "ButtonCopyLinkToClipboard3":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-link-16.png";
                    break;
                case "ButtonSendLinkByMail":
                case "ButtonSendLinkByMail3":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/SendLinkByMail.png";
                    break;
                case "ButtonSendAttachmentByMail":
                case "ButtonSendAttachmentByMail3":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/copy-attachments-16.png";
                    break;
                case "RefreshContents":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/mark-upload-01.png";
                    break;
                case "AddAccount":
                case "AddAccount2":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/add-site-16.png";
                    break;
                case "RemoveAccount":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/RemoveAccount.png";
                    break;
                case "ExportAccounts":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/export-sites.png";
                    break;
                case "AddNewStream":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/stream-32.png";
                    break;
                case "RemoveStream":
                    uri = "pack://application:,,,/Galsarel.General;component/Graphics/png/remove-stream-32.png";
                    break;
            }

            // Any failure while resolving or decoding the resource, such as a wrong name in a pack
            // URI, is caught below. The callback then returns null instead of throwing into the
            // ribbon.
            try
            {
               
                using (MemoryStream m = new MemoryStream())
                {
                    PngBitmapEncoder bitmapEncoder = new PngBitmapEncoder();
                    // BitmapFrame decodes the embedded PNG through WPF's pack URI scheme. The
                    // frame is then encoded back to PNG bytes so that System.Drawing can read it,
                    // because this callback returns a GDI+ bitmap, not a WPF image.
                    bitmapEncoder.Frames.Add(BitmapFrame.Create(new Uri(uri)));
                    bitmapEncoder.Save(m);
                    // The Bitmap is built from the PNG bytes written into the memory stream above.
                    return new System.Drawing.Bitmap(m);
                }
            }
            catch (Exception)
            {
                // The warning includes the URI that failed, which helps find a resource name that
                // does not match a file under Graphics/png.
                LoggingManager.Instance.Warn("Could not locate image '{0}'", uri);
            }
            // Reached only after the catch. A null return leaves the control without an image
            // rather than failing the ribbon callback.
            return null;
        }

        /// <summary>
        /// Get the menu item label for the specified control or control id.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public string GetControlLabel(IRibbonControl control)
        {
            // The default case of the switch below assigns label for every Id not listed, so every
            // path through the switch replaces this starting value.
            string label = control.Id;
            switch (control.Id)
            {
                case "ButtonOptionsMailTab":
                case "ButtonOptionsGalsarelTab":  
                    label = Strings.Ribbon_Label_Options;
                    break;
                case "ButtonSendPlusFile":
                    label = Strings.ButtonSendPlusFile;
                    break;
                case "ButtonAttachFromSearch":
                    label = Strings.Button_Attach;
                    break;
                case "groupCopyAttachments":
                case "groupQUASADEXSendPlusFile":
                case "ProductRibbonGroupMailTab":
                case "ProductRibbonGroupGalsarelTab":  
                    // Group Ids take the product name from AppStrings rather than Strings. The tab
                    // Id below uses the same name.
                    label = AppStrings.Format("Generic_Product_Name");
                    break;
                case "ProductRibbonTab":  
                    label = AppStrings.Format("Generic_Product_Name");
                    // The tab label is upper-cased only when the reported Outlook major version
                    // string is exactly "15". Any other version, or a value that does not equal
                    // "15", keeps the name's normal casing.
                    if (EnvironmentInfo.OutlookMajorVersion == "15")
                    {
                        label = label.ToUpper();
                    }
                    break;
                case "SyncAccount":
                    label = Strings.Button_SyncAccount;
                    break;
                case "RefreshContents":
                    label = Strings.Button_RefreshContents;
                    break;
                case "SearchHost":
                    label = Strings.Menu_SearchHost;
                    break;
                case "AddNewFolder":
                    label = Strings.Button_AddNewFolder;
                    break;
                case "ChangeView":
                    label = Strings.Button_ChangeView;
                    break;
                case "ButtonGetNextGalsarelTab":
                    label = Strings.Button_GetNext;
                    break;
                case "ChangeItemView":
                    label = Strings.Button_ChangeView;
                    break;
                case "ChangeItemView2":
                    label = Strings.Button_ChangeSharePointView;
                    break;
                case "ViewInBrowser":
                case "ViewInBrowser2":
                    label = Strings.Button_ViewInBrowser;
                    break;
                case "AddAccount":
                case "AddAccount2":
                    label = Strings.Menu_AddSite;
                    break;
                case "ExportAccounts":
                    label = Strings.Menu_ExportSites;
                    break;
                case "RemoveAccount":
                    label = Strings.Button_RemoveAccount;
                    break;
                case "AddNewStream":
                    label = Strings.Button_NewStream;
                    break;
                case "RemoveStream":
                    label = Strings.Button_RemoveStream;
                    break;
                case "ButtonCopyFileMailTab_Btn":
                case "ButtonCopyFileGalsarelTab_Btn":
                    // The split-button label reads the mode from UploadManager. It shows Move only
                    // for UploadModeType.Move, and every other mode shows Copy.
                    label = UploadManager.Instance.UploadMode == UploadModeType.Move ? Strings.Ribbon_Label_MoveButton : Strings.Ribbon_Label_CopyButton;
                    break;
                case "ButtonCopyFileMailTab_Selections":
                case "ButtonCopyFileGalsarelTab_Selections":
                    // Selection menus have three texts. Move has its own title, CopyRemove has a
                    // title that mentions removing attachments, and any other mode falls through
                    // to the plain copy title.
                    if (UploadManager.Instance.UploadMode == UploadModeType.Move)
                    {
                        label = Strings.Ribbon_MoveMenuTitle_Selection;
                    }
                    else if (UploadManager.Instance.UploadMode == UploadModeType.CopyRemove)
                    {
                        label = Strings.Ribbon_CopyMenuTitle_Selection_RemoveAttachments;
                    }
                    else
                    {
                        label = Strings.Ribbon_CopyMenuTitle_Selection;
                    }
                    break;
                case "ButtonCopyFileMailTab_Attachments":
                case "ButtonCopyFileGalsarelTab_Attachments":
                    label = Strings.Ribbon_CopyMenuTitle_Attachments;
                    break;
                case "ButtonMoveFile":
                case "ButtonMoveFile2":
                    label = Strings.Ribbon_Label_MoveButton;
                    break;
                case "ButtonOpenInSharePoint":
                    label = Strings.Label_OpenInSharePoint;
                    break;
                case "ButtonCopyLinkToClipboard":
                case "ButtonCopyLinkToClipboard3":
                    label = Strings.Label_CopyLinkToClipboard;
                    break;
                case "ButtonSendLinkByMail":
                case "ButtonSendLinkByMail3":
                    label = Strings.Label_SendLinkByMail;
                    break;
                case "ButtonSendAttachmentByMail":
                case "ButtonSendAttachmentByMail3":
                    label = Strings.Label_SendAttachmentByMail;
                    break;
                case "ButtonSyncMailTab":
                case "ButtonSyncGalsarelTab":  
                    // The sync button reads as Login until the last sync login has succeeded. This
                    // matches the login icon that GetControlImage shows in that state.
                    label = HermesManager.Instance.LastLoginStatus ? Strings.Ribbon_Label_SyncButton : Strings.Ribbon_Label_Login;
                    break;
                case "PinOrUnpinLocation":
                    // This uses the same streams-folder check as the image callback, so the label
                    // and icon agree, for example "Unpin" with unpin-location.png.
                    label = IsUnderStreamsFolder(control.Context.EntryID) ? Strings.Button_UnpinThisLocation : Strings.Button_PinThisLocation;
                    break;
                case "GoToLocation":
                    label = Strings.Button_GoToLocation;
                    break;
                case "SwitchOfflineProperty":
                    // Like the icon, the label names the action that is still available.
                    // SwitchOfflineFalse offers removal from local storage, and any other mode
                    // offers download.
                    label = (SwitchOfflinePropertyMode == SwitchOfflinePropertModeType.SwitchOfflineFalse) ? Galsarel.General.Resources.Strings.Button_RemoveFromLocalStorage : Galsarel.General.Resources.Strings.Button_DownloadContent;
                    break;
                case "ButtonFeedbackMailTab":
                case "ButtonFeedbackGalsarelTab":
                    label = Strings.Ribbon_Label_FeedbackButton;
                    break;

                case "CopyAttachmentsMailTab":
                case "CopyAttachmentsGalsarelTab":
                case "ButtonCopyAttachments":
                case "ButtonCopyAttachments2":
                    label = Strings.Copy_Attachments;
                    break;                    
                default:
                    // Every Id without its own case, including all the Str_ menu entries, gets the
                    // generic copy or move menu label, chosen by the UploadManager mode. The sync
                    // menu entries are then overwritten just below.
                    label = UploadManager.Instance.UploadMode == UploadModeType.Move ? AppStrings.Format("Ribbon_Label_MoveMenu") : AppStrings.Format("Ribbon_Label_CopyMenu");
                    break;
            }
            // This check runs after the switch because these two Ids first fall into the default
            // case above. This block replaces that copy/move text with sync or login wording.
            if (control.Id == "Str_ButtonSyncGalsarelTab-Sync" || control.Id == "Str_ButtonSyncMailTab-Sync")
            {
                if (HermesManager.Instance.LastLoginStatus)
                {
                    // AllowSyncAll defaults to true when the setting is absent, so the
                    // "synchronize all accounts" wording is shown unless the setting is stored as
                    // false.
                    if (Galsarel.General.Configuration.LocalSettings.Value<bool>("AllowSyncAll", true))
                    {
                        label = Strings.Menu_SynchronizeAllAccounts;
                    }
                    else
                    {
                        label = Strings.Menu_SynchronizeSites;
                    }
                }
                else
                {
                    // Before a successful login the sync menu entries read as Login, the same text
                    // the main sync button uses.
                    label = Strings.Ribbon_Label_Login;
                }
                
            }
            return label;
        }

      

        #endregion

        /// <summary>
        /// Can the copy button execute the its object model call.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private bool IsCopyButtonEnabled(IRibbonControl control)
        {
            // The out parameter below overwrites this count.
            int count = 0;
            // GetSelectionAndCount returns the items the control applies to and reports how many
            // there are in count. The checks that follow use both.
            IEnumerable selection = GetSelectionAndCount(control, out count);
            // An empty selection disables the button without calling the hierarchy lookup.
            if (count > 0)
            {
                try
                {
                    // A selection already inside the Galsarel hierarchy is disabled, so stored
                    // items are not copied again. Otherwise the button is enabled for 1 to
                    // MaxUploadCount items. For example, with a limit of 50, a selection of 51
                    // disables it.
                    return PSTManager.Instance.IsInGalsarelHierarchy(selection) ? false : count > 0 && count <= UploadManager.Instance.MaxUploadCount;
                }
                catch (Exception)
                {
                    // Any failure while inspecting the selection or reading the upload limit
                    // disables the button rather than letting the exception reach the ribbon.
                    return false;
                }
            }
            else
            {
                // A count of zero, or any value below it, leaves the button disabled.
                return false;
            }
        }

        /// <summary>
        /// Can the copy attachments button execute the its object model call.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private bool IsCopyAttachmentsEnabled(IRibbonControl control)
        {
            int count = 0;
            IEnumerable selection = GetSelectionAndCount(control, out count);
            // Enabled only for 1 to MaxUploadCount items. For example, with a limit of 20, a
            // selection of 20 goes on to the attachment check and a selection of 21 returns false
            // straight away.
            if (count == 0 || count > UploadManager.Instance.MaxUploadCount) return false;
            // A selection within the limit enables the button only when SelectionHasAttachments
            // finds attachments in it. Unlike the copy button, this check does not look at whether
            // the items are inside the Galsarel hierarchy.
            return SelectionHasAttachments(selection);
        }
    }
}
