/*
 * Gathers the string ids of the Galsarel ribbon controls as constants in the partial Ribbon class,
 * along with two small private two-state enums. Ribbon implements Office's IRibbonExtensibility,
 * and ribbon callbacks identify a control by its Id string, so these constants keep each id
 * spelled in one place. Nothing here holds state or runs code: every member is a compile-time
 * constant or an enum value. Nearly every value equals its constant's name, but the two group ids
 * do not, so go by the value rather than the name.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;

//Add reference from Add-Ins
using Microsoft.Office.Core;

using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;



namespace Galsarel.Outlook
{
    /// <summary>
    /// This class represents the Galsarel Email Manager's Ribbon in Outlook.
    /// </summary>
    public partial class Ribbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// Private to Ribbon. The explicit values fix Pin at 0 and Unpin at 1, so a cast such as
        /// (PinModeType)1 always yields Unpin, even if the members are reordered.
        /// </summary>
        private enum PinModeType
        {
            Pin = 0,
            Unpin = 1
        }

        /// <summary>
        /// Follows the same pattern, with SwitchOfflineTrue as 0 and SwitchOfflineFalse as 1. An
        /// int other than 0 or 1 still casts to this type without error but matches neither member,
        /// so code that switches on it needs a default branch.
        /// </summary>
        private enum SwitchOfflinePropertModeType
        {
            SwitchOfflineTrue = 0,
            SwitchOfflineFalse = 1
        }

        //Defining all the supported Control Ids
        public static class ControlID
        {
            /// <summary>
            /// Each public const value is copied into any assembly that uses it at compile time, so
            /// changing a string here means rebuilding those callers before they see the new value.
            /// </summary>
            public const string ProductRibbonGroupMailTab = "ProductRibbonGroupMailTab";
            public const string ProductRibbonGroupGalsarelTab = "ProductRibbonGroupGalsarelTab";

            public const string ProductRibbonTab = "ProductRibbonTab";
        
            /// <summary>
            /// Each copy control has a plain id plus _Btn, _Menu, _Selections and _Attachments
            /// variants, one set for the mail tab and one for the Galsarel tab. Changes to one set
            /// usually need the same change in the other.
            /// </summary>
            public const string ButtonCopyFileMailTab = "ButtonCopyFileMailTab";           
            public const string ButtonCopyFileMailTab_Btn = "ButtonCopyFileMailTab_Btn";
            public const string ButtonCopyFileMailTab_Menu = "ButtonCopyFileMailTab_Menu";
            public const string ButtonCopyFileMailTab_Selections = "ButtonCopyFileMailTab_Selections";
            public const string ButtonCopyFileMailTab_Attachments = "ButtonCopyFileMailTab_Attachments";

            public const string ButtonCopyFileGalsarelTab = "ButtonCopyFileGalsarelTab";            
            public const string ButtonCopyFileGalsarelTab_Btn = "ButtonCopyFileGalsarelTab_Btn";
            public const string ButtonCopyFileGalsarelTab_Menu = "ButtonCopyFileGalsarelTab_Menu";
            public const string ButtonCopyFileGalsarelTab_Selections = "ButtonCopyFileGalsarelTab_Selections";
            public const string ButtonCopyFileGalsarelTab_Attachments = "ButtonCopyFileGalsarelTab_Attachments";

            /// <summary>
            /// Ribbon XML requires every control id to be unique, so each placement of a control
            /// needs its own string. That is why the ExplorerContext ids carry the plain, 2 and 3
            /// suffixes as separate values.
            /// </summary>
            public const string ButtonCopyFileExplorerContext = "ButtonCopyFileExplorerContext";
            public const string ButtonCopyFileExplorerContext2 = "ButtonCopyFileExplorerContext2";
            public const string ButtonCopyFileExplorerContext3 = "ButtonCopyFileExplorerContext3";
            public const string CopyToSharePointDynamicMenu = "CopyToSharePointDynamicMenu";

        
            /// <summary>
            /// ButtonMoveFile2 is a separate id from ButtonMoveFile. A check against one of them
            /// never matches the other.
            /// </summary>
            public const string ButtonMoveFile = "ButtonMoveFile";
            public const string ButtonMoveFile2 = "ButtonMoveFile2";
            
            public const string ButtonMoveFileExplorerContext = "ButtonMoveFileExplorerContext";
            public const string ButtonMoveFileExplorerContext2 = "ButtonMoveFileExplorerContext2";
            public const string ButtonMoveFileExplorerContext3 = "ButtonMoveFileExplorerContext3";
            public const string MoveToSharePointDynamicMenu = "MoveToSharePointDynamicMenu";

            public const string SyncAccount = "SyncAccount";
            public const string RefreshContents = "RefreshContents";
            public const string SearchHost = "SearchHost";
            public const string AddNewFolder = "AddNewFolder";

            public const string AddNewStream = "AddNewStream";
            public const string RemoveStream = "RemoveStream";
            public const string ChangeView = "ChangeView";
            public const string ViewInBrowser = "ViewInBrowser";
            /// <summary>
            /// Numbered pairs such as ViewInBrowser and ViewInBrowser2, or AddAccount and
            /// AddAccount2, are distinct strings. A handler that tests only the unsuffixed id will
            /// not react to the numbered one.
            /// </summary>
            public const string ViewInBrowser2 = "ViewInBrowser2";
            public const string ChangeItemView = "ChangeItemView";
            public const string ChangeItemView2 = "ChangeItemView2";
            public const string AddAccount = "AddAccount";
            public const string AddAccount2 = "AddAccount2";
            public const string RemoveAccount = "RemoveAccount";
            public const string ExportAccounts = "ExportAccounts";
            public const string PinOrUnpinLocation = "PinOrUnpinLocation";
            public const string GoToLocation = "GoToLocation";
            public const string SwitchOfflineProperty = "SwitchOfflineProperty";

            public const string ButtonCopyLinkToClipboard = "ButtonCopyLinkToClipboard";
            public const string ButtonCopyLinkToClipboard3 = "ButtonCopyLinkToClipboard3";

            public const string ButtonSendLinkByMail = "ButtonSendLinkByMail";
            public const string ButtonSendLinkByMail3 = "ButtonSendLinkByMail3";

            public const string ButtonSendAttachmentByMail = "ButtonSendAttachmentByMail";
            public const string ButtonSendAttachmentByMail3 = "ButtonSendAttachmentByMail3";

            public const string ButtonOpenInSharePoint = "ButtonOpenInSharePoint";

            /// <summary>
            /// The Sync, Feedback and CopyAttachments entries each come as a MailTab and a
            /// GalsarelTab string. When code handles one of a pair, it usually has to handle the
            /// other too.
            /// </summary>
            public const string ButtonSyncMailTab = "ButtonSyncMailTab";
            public const string ButtonSyncGalsarelTab = "ButtonSyncGalsarelTab";
        
            public const string ButtonFeedbackMailTab = "ButtonFeedbackMailTab";
            public const string ButtonFeedbackGalsarelTab = "ButtonFeedbackGalsarelTab";

            public const string CopyAttachmentsMailTab = "CopyAttachmentsMailTab";
            public const string CopyAttachmentsGalsarelTab = "CopyAttachmentsGalsarelTab";

            public const string ClearAllCategories = "ClearAllCategories";
            public const string AllCategories = "AllCategories";
            public const string SetCategoryQuickClick = "SetCategoryQuickClick";

            public const string FlagTomorrow = "FlagTomorrow";
            public const string FlagThisWeek = "FlagThisWeek";
            public const string FlagNextWeek = "FlagNextWeek";
            public const string FlagNoDate = "FlagNoDate";
            public const string FlagCustom = "FlagCustom";
            public const string AddReminder = "AddReminder";
            public const string TagMarkComplete = "TagMarkComplete";
            public const string ClearFlag = "ClearFlag";
            public const string SetFlagQuickClick = "SetFlagQuickClick";

            public const string QuickStepNewMenu = "QuickStepNewMenu";
            public const string QuickStepTemplateMoveToFolder = "QuickStepTemplateMoveToFolder";
            public const string QuickStepTemplateCategorizeAndMove = "QuickStepTemplateCategorizeAndMove";
            public const string QuickStepTemplateFlagAndMove = "QuickStepTemplateFlagAndMove";
            public const string QuickStepTemplateNewEmail = "QuickStepTemplateNewEmail";
            public const string QuickStepTemplateNewMeeting = "QuickStepTemplateNewMeeting";
            public const string CreateQuickStep = "CreateQuickStep";
            public const string ManageQuickSteps = "ManageQuickSteps";          

            public const string InfopathExportForms = "InfopathExportForms";
            public const string MergeForms = "MergeForms";
            public const string InfopathExportToExcel = "InfopathExportToExcel";

            public const string CreateMailRule = "CreateMailRule";
            public const string RulesAndAlerts = "RulesAndAlerts";

            public const string MoveToFolder = "MoveToFolder";
            public const string CopyToFolder = "CopyToFolder";
            public const string AlwaysMoveConversation = "AlwaysMoveConversation";

            public const string TabMail = "TabMail";

            public const string TabFolder = "TabFolder";

            public const string TabNewMailMessage = "TabNewMailMessage";

            /// <summary>
            /// The value starts with a lowercase "group", unlike the constant's name. C# string ==
            /// is ordinal and case-sensitive, so code that compares against
            /// "GroupQUASADEXSendPlusFile" would miss this id.
            /// </summary>
            public const string GroupQUASADEXSendPlusFile = "groupQUASADEXSendPlusFile";
            public const string ButtonSendPlusFile = "ButtonSendPlusFile";
            public const string ButtonAttachFromSearch = "ButtonAttachFromSearch";

            /// <summary>
            /// The value here also uses the lowercase "group" prefix, so the id is
            /// groupCopyAttachments, not the capitalized constant name.
            /// </summary>
            public const string GroupCopyAttachments = "groupCopyAttachments";
            public const string ButtonCopyAttachments = "ButtonCopyAttachments";
            public const string ButtonCopyAttachments2 = "ButtonCopyAttachments2";

            /// <summary>
            /// The Options button follows the two-tab pattern, with a MailTab and a GalsarelTab id
            /// that differ only in that suffix.
            /// </summary>
            public const string ButtonOptionsMailTab = "ButtonOptionsMailTab";
            public const string ButtonOptionsGalsarelTab = "ButtonOptionsGalsarelTab";

            /// <summary>
            /// Only a GalsarelTab variant of this id is defined. Unlike the Sync, Feedback and
            /// Options buttons, it has no MailTab twin.
            /// </summary>
            public const string ButtonGetNextGalsarelTab = "ButtonGetNextGalsarelTab";
        }

    }
}
