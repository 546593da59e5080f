using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms.Design;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Galsarel.General;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Galsarel.Outlook.Interfaces;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using Galsarel.Diagnostics.Client;
using System.Collections.Generic;
using Galsarel.General.Configuration;
using System.Diagnostics;
using Galsarel.Notifications.UI;
using Galsarel.Diagnostics;

namespace Galsarel.Outlook
{
    public partial class Ribbon : IRibbonExtensibility
	{
        /// <summary>
        /// Returns if a ribbon element is visible based on if the current profile is Galsarel.
        /// </summary>
        public bool IsRibbonItemVisible(IRibbonControl control)
        {
            var ret = true; // default case
            var activeExplorer = HostAddIn.ActiveExplorer;
            MAPIFolder currentFolder = activeExplorer != null ? activeExplorer.CurrentFolder : null;
            var isGalsarelPSTinOutlook = currentFolder != null && PSTManager.Instance.IsInGalsarelPst(currentFolder as Folder);         

            //Get Selection and count values.
            int count = 0;
            IEnumerable selection = GetSelectionAndCount(control, out count);

           

            switch (control.Id)
            {
                case "ButtonCopyFileMailTab_Attachments":
                case "ButtonCopyFileGalsarelTab_Attachments":
                    ret = SelectionHasAttachments(selection) && !LocalSettings.Value<bool>("UseSharePointMetadataEditor", false);
                    break;

				case "SearchHost":
#if OUTLOOK14
					ret = (isGalsarelPSTinOutlook) && HermesManager.Instance.IsCECLoggedIn;
#else
					ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#endif
					break;

				case "AddNewFolder":
					ret = IsAddNewFolderVisible(null);
					break;

				case "ChangeView":
				case "ViewInBrowser2":
#if OUTLOOK14
					ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#else
					ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#endif
					break;

				case "ButtonGetNextGalsarelTab":
#if OUTLOOK14
					ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn && LocalSettings.Value<bool>("ManuallyPageDocuments", false));
#else
					ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn && LocalSettings.Value<bool>("ManuallyPageDocuments", false));
#endif
					break;

				case "ChangeItemView2":
#if OUTLOOK14
					ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#else
					ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#endif
					break;

				case "ButtonCopyFileGalsarelTab":
#if OUTLOOK14
					ret = isGalsarelPSTinOutlook && 
                        ((count > 0 && LocalSettings.Value<bool>("UseSharePointMetadataEditor", false)) || 
                        (HermesManager.Instance.IsCECLoggedIn && count < 2));
#else
					ret = !isGalsarelPSTinOutlook || 
                        (isGalsarelPSTinOutlook && 
                        ((count > 0 && LocalSettings.Value<bool>("UseSharePointMetadataEditor", false)) ||
                        (HermesManager.Instance.IsCECLoggedIn && count < 2)));
#endif
					break;

				case "ButtonCopyFileMailTab":
#if OUTLOOK14
					ret = (isGalsarelPSTinOutlook && 
                        ((count > 0 && LocalSettings.Value<bool>("UseSharePointMetadataEditor", false)) || 
                        (HermesManager.Instance.IsCECLoggedIn && count < 2)));
#else
					ret = (isGalsarelPSTinOutlook && 
                        ((count > 0 && LocalSettings.Value<bool>("UseSharePointMetadataEditor", false)) || 
                        (HermesManager.Instance.IsCECLoggedIn && count < 2)));
#endif
					break;

				case "groupQUASADEXSendPlusFile":
					ret = HermesManager.Instance.IsCECLoggedIn;
					break;
                case "groupCopyAttachments":
#if OUTLOOK14
					ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#else
					ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#endif
					break;
			}

            if (control.Id == "Str_ButtonOptionsMailTab-LocalSettings")
            {
#if OUTLOOK14
				ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn);
#else
				ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn);
#endif
			}
			else if (control.Id == "Str_ButtonOptionsMailTab-AddSite")
			{
#if OUTLOOK14
				ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn);
#else
				ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn);
#endif
			}
			else if (control.Id == "Str_ButtonOptionsMailTab-Feedback")
			{
#if OUTLOOK14
				ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn);
#else
				ret = (isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn);
#endif
			}
			else if (control.Id == "Str_ButtonOptionsGalsarelTab-LocalSettings")
			{
#if OUTLOOK14
				ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#else
				ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#endif
			}
			else if (control.Id == "Str_ButtonOptionsGalsarelTab-AddSite")
			{
#if OUTLOOK14
				ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#else
				ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#endif
			}
			else if (control.Id == "Str_ButtonOptionsGalsarelTab-Feedback")
			{
#if OUTLOOK14
				ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#else
				ret = isGalsarelPSTinOutlook && HermesManager.Instance.IsCECLoggedIn;
#endif
			}
			else if (control.Id.StartsWith("Str_ButtonAttachFromSearch"))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Gets the selection based on the control's context.
        /// This is called from some place in the ribbon.  The selection from outlook is used to determine item visibility.
        /// </summary>
        private IEnumerable GetSelectionAndCount(IRibbonControl control, out int count)
        {
            IEnumerable ret = null;
            count = 0;

            try
            {
                if (control.Context is Inspector)
                {
                    var item = (control.Context as Inspector).CurrentItem;
                    if (item != null)
                    {
                        ret = new List<object>() { item };
                        count = 1;
                    }
                }
                else if (control.Context is Explorer)
                {
                    var context = (control.Context as Explorer);
                    ret = context.Selection;
                    count = context.Selection.Count;
                }
                else if (control.Context is Selection)
                {
                    var context = (control.Context as Selection);
                    ret = context;
                    count = context.Count;
                }
            }
            catch (System.Exception er)
            {
                LoggingManager.Instance.Debug("Error attempting to get the selected items and count - {0}", er.Message);
                count = 0;
            }

            return ret;
        }

    }       
}
