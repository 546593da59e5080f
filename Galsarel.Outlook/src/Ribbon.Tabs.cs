/*
 * Decides what the Outlook ribbon shows. SelectionHasAttachments scans the selected items for mail
 * attachments that AttachmentHelper reports as paper-clip attachments, logging each step.
 * IsTabVisible asks PSTManager whether the active explorer's current folder lies in the Galsarel
 * PST, and shows either the mail and folder tabs or the product tab.
 */
namespace Galsarel.Outlook
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Windows;

    using Galsarel.Direct;
    using Galsarel.General;
    using Galsarel.Outlook.Interfaces;

    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// Ribbon methods
    /// </summary>
    public partial class Ribbon : IRibbonExtensibility
    {
        /// <summary>
        /// Returns true once any MailItem in the selection has a qualifying attachment. Other kinds
        /// of item are skipped, and an empty selection gives false.
        /// </summary>
        private bool SelectionHasAttachments(System.Collections.IEnumerable selection)
        {
            var result = false;

            LocalLogger.Instance.Info("Determining whether the selection has attachments.");
            foreach (var item in selection)
            {
                // The inner break leaves only the attachment loop, so this check stops the scan of
                // later items once a match is found.
                if (result)
                {
                    break;
                }

                if (item is MailItem)
                {

                    try
                    {
                        var mailItem = item as MailItem;


                        int count = mailItem.Attachments.Count;

                        LocalLogger.Instance.Info(
                    "Item, \"{0}\" has {1} attachments to process to determine whether to show.",
                    string.IsNullOrEmpty(mailItem.Subject) ? "<Empty Subject>" : mailItem.Subject,
                    count
                    );

                        // Outlook attachment collections are 1-based, so a count of 3 visits
                        // indexes 1, 2 and 3. A count of 0 skips the loop.
                        for (int index = 1; index <= count; index++)
                        {
                            try
                            {
                                if (AttachmentHelper.IsPaperClipAttachment(mailItem.Attachments[index], mailItem.HTMLBody))
                                {
                                    result = true;
                                    break;
                                }

                            }
                            catch (System.Exception)
                            {
                                // An attachment that throws while being checked counts as a match,
                                // which leans toward showing the control.
                                result = true;
                                break;
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failure while reading the item itself is logged, and the scan moves on
                        // with result unchanged.
                        LocalLogger.Instance.Error(ex, "Unexpected error determining whether the selection has attachments. ");
                    }

                }

            }

            if (result)
            {
                LocalLogger.Instance.Info("YES, the selection is determined to have attachments.");
            }
            else
            {
                LocalLogger.Instance.Info("NO, the selection is determined to not have attachments.");
            }

            return result;
        }


        /// <summary>
        /// A determination about whether an element should be visible.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>
        /// True if the element should be visibale, false otherwise
        /// </returns>
        public bool IsTabVisible(Microsoft.Office.Core.IRibbonControl control)
        {
            var folder = Galsarel.Outlook.Interfaces.HostAddIn.ActiveExplorer?.CurrentFolder;
            // The cast gives null when there is no explorer or the folder is not a Folder.
            var galsarelPST = PSTManager.Instance.IsInGalsarelPst(folder as Microsoft.Office.Interop.Outlook.Folder);
            // Control ids not listed below stay visible.
            var retVal = true;

            switch (control.Id)
            {
                case "TabMail":
                case "TabFolder":
                    //Don't show when we are in the Galsarel Folder.
                    retVal = !galsarelPST;
                    break;
                // This is the inverse of the mail and folder tabs, so only one of the two sets
                // shows for a given folder.
                case "ProductRibbonTab":
                    //Show only when we are in the Galsarel Folder.
                    retVal = galsarelPST;
                    break;
                case "TabNewMailMessage":
                    retVal = true;
                    break;
            }

            return retVal;
        }

    }
}
