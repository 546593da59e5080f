using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using Galsarel.General.Configuration;
using Galsarel.Hermes.Interfaces;
using Galsarel.Hermes;
using Galsarel.General;
using Galsarel.General.Interfaces;

namespace Galsarel.Outlook
{
    public partial class Ribbon : IRibbonExtensibility
    {
        /// <summary>
        /// Ribbon getVisible callback for item context-menu controls: returns true unless the login
        /// state, selection size, store type or folder type hides the control identified by
        /// control.Id.
        /// </summary>
        public bool IsContextMenuItemVisible(IRibbonControl control)
        {
            bool enableFileContext = LocalSettings.Value<bool>("UseSharePointMetadataEditor", false);

            int selectionCount = 0;
            GetSelectionAndCount(control, out selectionCount);

            // When logged out, or when the metadata editor setting is on and more than one item is
            // selected, the second and third copy-to-explorer entries are hidden before any other
            // rule runs.
            if (!HermesManager.Instance.IsCECLoggedIn || (enableFileContext == true && selectionCount > 1))
            {
                if (control.Id == "ButtonCopyFileExplorerContext2" || control.Id == "ButtonCopyFileExplorerContext3")
                {
                    return false;
                }
            }
            // This group follows login state alone and skips the store and folder checks below.
            if (control.Id == "groupQUASADEXSendPlusFile")
            {
                return HermesManager.Instance.IsCECLoggedIn;
            }

            // Stays true for any control that no branch below changes, and also when the context
            // is not a Selection or the explorer, folder or store is null.
            bool enabled = true;
            Selection selection = control.Context as Selection;
            if (selection != null)
            {
                Explorer currentExplorer = selection.Parent as Explorer;
                if (currentExplorer != null)
                {
                    if (currentExplorer.CurrentFolder != null &&
                        currentExplorer.CurrentFolder.Store != null)
                    {
                        // Three cases follow: a regular folder in a Galsarel store gets an
                        // allow-list, a special folder in a Galsarel store hides only the open,
                        // link, move and copy entries, and any other store hides the link and send
                        // entries plus the native child items.
                        if (PSTManager.Instance.IsGalsarelStore(currentExplorer.CurrentFolder.Store))
                        {
                            if (PSTManager.Instance.IsInSpecialFolderHierarchy(
                                currentExplorer.CurrentFolder as Microsoft.Office.Interop.Outlook.Folder) == false)
                            {
                                // Inside a Galsarel store only the controls named in this chain
                                // can be shown; every other id falls through to false.
                                if (control.Id == "ButtonOpenInSharePoint")
                                {
                                    enabled = LocalSettings.Value<bool>("EnableOfficeDocEditingInSharePoint", false);
                                }
                                else if (control.Id == "ButtonCopyLinkToClipboard" ||
                                    control.Id == "ButtonCopyLinkToClipboard3" ||
                                    control.Id == "ButtonSendLinkByMail" ||
                                    control.Id == "ButtonSendLinkByMail3" ||
                                    control.Id == "ButtonSendAttachmentByMail" ||
                                    control.Id == "ButtonSendAttachmentByMail3")
                                {
                                    enabled = true;
                                }
                                else if (control.Id == "FilePrintQuick")
                                {
                                    // Only the first selected item decides, so a multi-selection
                                    // whose first entry is printable shows Quick Print even if
                                    // later entries are not.
                                    foreach (object o in selection)
                                    {
                                        if (o is DocumentItem)
                                        {
                                            DocumentItem document = o as DocumentItem;
                                            // Outlook collections are 1-based, so Attachments[1]
                                            // is the only attachment when Count is 1; zero or
                                            // several attachments hide Quick Print.
                                            if (document.Attachments.Count == 1)
                                            {
                                                // The match is case-sensitive, so an attachment
                                                // ending in ".HTML" still shows Quick Print.
                                                enabled = !document.Attachments[1].FileName.EndsWith(".html");
                                            }
                                            else
                                            {
                                                enabled = false;
                                            }
                                        }
                                        else
                                        {
                                            enabled = false;
                                        }
                                        break; //only check first selected attachment
                                    }
                                }
                                else if (control.Id == "Delete")
                                {
                                    // Delete is hidden for items that IsItemForDropbox reports on,
                                    // evaluated against the whole context rather than one item.
                                    enabled = !IsItemForDropbox(control.Context);
                                }
                                else
                                {
                                    enabled = false;
                                }
                            }
                            else if (control.Id == "ButtonOpenInSharePoint" ||
                                    control.Id == "ButtonCopyLinkToClipboard" ||
                                    control.Id == "ButtonCopyLinkToClipboard3" ||
                                    control.Id == "ButtonMoveFileExplorerContext" ||
                                    control.Id == "ButtonCopyFileExplorerContext" ||
                                    control.Id == "ButtonMoveFileExplorerContext2" ||
                                    control.Id == "ButtonCopyFileExplorerContext2" ||
                                    control.Id == "ButtonMoveFileExplorerContext3" ||
                                    control.Id == "ButtonCopyFileExplorerContext3")
                            {
                                enabled = false;
                            }
                        }
                        else
                        {
                            if (control.Id == "ButtonOpenInSharePoint" ||
                                control.Id == "ButtonCopyLinkToClipboard" ||
                                control.Id == "ButtonCopyLinkToClipboard3" ||
                                control.Id == "ButtonSendLinkByMail" ||
                                control.Id == "ButtonSendLinkByMail3" ||
                                control.Id == "ButtonSendAttachmentByMail" ||
                                control.Id == "ButtonSendAttachmentByMail3" ||
                                IsControlChildItemInContextMenu(control.Id))
                            {
                                // Returns directly rather than through enabled, so nothing later
                                // can re-enable these controls for stores outside Galsarel.
                                return false;
                            }
                        }
                    }
                }
            }
            return enabled;
        }

        /// <summary>
        /// Returns true for native Outlook ids whose popups would otherwise stay visible; the
        /// comparison is exact and case-sensitive, and listing an id twice has no effect.
        /// </summary>
        private bool IsControlChildItemInContextMenu(string controlID)
        {
            //childs control in context menu popup, these are listed under the context menu popup but
            //are not actionable so they were always displayed, so in order to hide them we need to look
            //for drop down buttons we have to hide the drop down lists of items
            if (controlID == "FlagNextWeek" ||
                controlID == "ClearAllCategories" ||
                controlID == "AllCategories" ||
                controlID == "SetCategoryQuickClick" ||
                controlID == "FlagTomorrow" ||
                controlID == "FlagThisWeek" ||
                controlID == "FlagNextWeek" ||
                controlID == "FlagNoDate" ||
                controlID == "FlagCustom" ||
                controlID == "AddReminder" ||
                controlID == "TagMarkComplete" ||
                controlID == "ClearFlag" ||
                controlID == "SetFlagQuickClick" ||
                controlID == "QuickStepNewMenu" ||
                controlID == "QuickStepTemplateMoveToFolder" ||
                controlID == "QuickStepTemplateCategorizeAndMove" ||
                controlID == "QuickStepTemplateFlagAndMove" ||
                controlID == "QuickStepTemplateNewEmail" ||
                controlID == "QuickStepTemplateNewMeeting" ||
                controlID == "CreateQuickStep" ||
                controlID == "ManageQuickSteps" ||
                controlID == "InfopathExportForms" ||
                controlID == "MergeForms" ||
                controlID == "InfopathExportToExcel" ||
                controlID == "CreateMailRule" ||
                controlID == "RulesAndAlerts" ||
                controlID == "MoveToFolder" ||
                controlID == "CopyToFolder" ||
                controlID == "AlwaysMoveConversation")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ribbon getVisible callback for the data-store context menu: a Galsarel store shows only
        /// the properties, close and add-account entries, while any other store shows everything
        /// except the add-account entry.
        /// </summary>
        public bool IsStoreContextMenuItemVisible(IRibbonControl control)
        {
            bool enabled = true;
            // A context that is not a Store yields null here, and the result then depends on how
            // IsGalsarelStore treats null.
            Microsoft.Office.Interop.Outlook.Store store = control.Context as Microsoft.Office.Interop.Outlook.Store;
            if (PSTManager.Instance.IsGalsarelStore(store))
        	{
				enabled = false;
                if (control.Id == "DataFileProperties" ||
                    control.Id == "CloseOutlookDataFile" ||
                    control.Id == "AddAccount2")
                {
                    enabled = true;
                }
        	}
            else 
            {
                if (control.Id == "AddAccount2")
                {
                    enabled = false;
                }
            }
			return enabled;
        }
    }
}
