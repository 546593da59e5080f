/*
 * Static helpers over Outlook interop objects (mail, document, meeting and report items, plus
 * attachments) that read identifiers, names, topics, attachments and recipients, build a metadata
 * dictionary, save items to disk and generate ".msg" file names. Most methods branch on the
 * runtime type with `is` checks; EntryID, Parent and Save are reached through late binding
 * instead, with a binder failure turned into a false result. GetMessageProperties first builds a
 * participant table with GetParticipants, which maps lower-cased display names to addresses, then
 * adds type-specific properties and passes the result through a mapping configuration read from
 * the working folder. GetFileName sends message-like items to GetNewFormattedFileName, which
 * combines GetName, GetConversation, the sender helpers and MakeNewFormattedFileBody. The class
 * keeps no state between calls.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.Outlook.Interfaces;
using Galsarel.General.Configuration;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Galsarel.Outlook.Utilities
{
    /// <summary>
    /// Most Get methods follow a Try pattern: the out value is set to empty or null first, and the
    /// bool says whether the item's type or late-bound member was supported, not whether the value
    /// read is non-empty.
    /// </summary>
    public static class OutlookItemUtility
    {
        #region Methods
        /// <summary>
        /// Reads EntryID through late binding, so any object exposing that property works without a
        /// type switch. Attachments short-circuit to "-1", which gives callers a success with a
        /// sentinel instead of a binder failure. Only RuntimeBinderException is caught, so an
        /// exception thrown by the property itself reaches the caller.
        /// </summary>
        public static bool GetEntryID(object outlookItem, out string entryID)
        {
            dynamic outlookItem_ = outlookItem;
            // Set before the try so that a failed bind leaves the out value empty rather than
            // holding a partial result.
            entryID = string.Empty;

            if (outlookItem is Microsoft.Office.Interop.Outlook.Attachment)
            {
                entryID = "-1";
                return true;
            }

            try
            {
                // Resolved at run time; if the object has no EntryID member, the binder throws and
                // the catch returns false.
                entryID = outlookItem_.EntryID;
                return true;
            }
            catch (RuntimeBinderException)
            {
                LoggingManager.Instance.Debug("OutlookItemUtility - Unable to get EntryID.");

                return false;
            }
        }

        /// <summary>
        /// Works like GetEntryID one level up, reading the EntryID of the item's Parent through
        /// late binding. A bind failure on either Parent or EntryID, including a null Parent,
        /// raises a RuntimeBinderException and returns false.
        /// </summary>
        public static bool GetParentID(object outlookItem, out string entryID)
        {
            // Here the attachment check runs before the dynamic assignment and the empty default,
            // so this branch assigns the out value itself.
            if (outlookItem is Microsoft.Office.Interop.Outlook.Attachment)
            {
                entryID = "-1";
                return true;
            }

            dynamic outlookItem_ = outlookItem;
            entryID = string.Empty;

            try
            {
                entryID = outlookItem_.Parent.EntryID;
                return true;
            }
            catch (RuntimeBinderException)
            {
                LoggingManager.Instance.Debug("OutlookItemUtility - Unable to get parent EntryID.");

                return false;
            }
        }

        /// <summary>
        /// Picks the text used as the item's display name: Subject for mail, document, meeting and
        /// report items, and DisplayName for attachments. Any other type returns false with an
        /// empty name. A supported type returns true whatever its subject holds.
        /// </summary>
        public static bool GetName(object outlookItem, out string name)
        {
            bool hasName = false;
            name = string.Empty;

            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                name = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).Subject;
                hasName = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                name = (outlookItem as Microsoft.Office.Interop.Outlook.DocumentItem).Subject;
                hasName = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                name = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).Subject;
                hasName = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                name = (outlookItem as Microsoft.Office.Interop.Outlook.ReportItem).Subject;
                hasName = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.Attachment)
            {
                name = (outlookItem as Microsoft.Office.Interop.Outlook.Attachment).DisplayName;
                hasName = true;
            }

            return hasName;
        }
        /// <summary>
        /// Mirrors GetName but returns ConversationTopic. Attachments have no topic, so their
        /// DisplayName is returned in its place.
        /// </summary>
        public static bool GetConversation(object outlookItem, out string conversation)
        {
            bool hasConv = false;
            conversation = string.Empty;

            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                conversation = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).ConversationTopic;
                hasConv = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                conversation = (outlookItem as Microsoft.Office.Interop.Outlook.DocumentItem).ConversationTopic;
                hasConv = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                conversation = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).ConversationTopic;
                hasConv = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                conversation = (outlookItem as Microsoft.Office.Interop.Outlook.ReportItem).ConversationTopic;
                hasConv = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.Attachment)
            {
                conversation = (outlookItem as Microsoft.Office.Interop.Outlook.Attachment).DisplayName;
                hasConv = true;
            }
            return hasConv;
        }
        /// <summary>
        /// Chooses a file name by type. Mail, meeting and report items get a generated name ending
        /// in ".msg" and capped at 125 characters. Documents use their Subject, and attachments use
        /// their own FileName. Unsupported types return false with an empty string.
        /// </summary>
        public static bool GetFileName(object outlookItem, out string fileName)
        {
            bool found = false;
            fileName = string.Empty;
            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem
                || outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem
                || outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                fileName = GetNewFormattedFileName(outlookItem);

                found = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                fileName = (outlookItem as Microsoft.Office.Interop.Outlook.DocumentItem).Subject;
                found = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.Attachment)
            {
                fileName = (outlookItem as Microsoft.Office.Interop.Outlook.Attachment).FileName;
                found = true;
            }
            
            return found;                        
        }        
        /// <summary>
        /// Returns the live Attachments collection of mail, document, meeting or report items.
        /// Attachments and other types return false with null, so callers must check the bool
        /// before touching the collection.
        /// </summary>
        public static bool GetAttachments(object outlookItem, out Microsoft.Office.Interop.Outlook.Attachments attachments)
        {
            bool found = false;
            attachments = null;

            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                attachments = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).Attachments;
                found = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.DocumentItem)
            {
                attachments = (outlookItem as Microsoft.Office.Interop.Outlook.DocumentItem).Attachments;
                found = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                attachments = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).Attachments;
                found = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                attachments = (outlookItem as Microsoft.Office.Interop.Outlook.ReportItem).Attachments;
                found = true;
            }

            return found;
        }
        /// <summary>
        /// Copies the COM collection into a List, so callers get typed Attachment objects they can
        /// use with LINQ. On an unsupported type the out value is null, not an empty sequence.
        /// </summary>
        public static bool GetAttachments(object outlookItem, out IEnumerable<Microsoft.Office.Interop.Outlook.Attachment> attachments)
        {
            List<Microsoft.Office.Interop.Outlook.Attachment> result = new List<Microsoft.Office.Interop.Outlook.Attachment>();
            Microsoft.Office.Interop.Outlook.Attachments attachmentsOutput = null;
            if (GetAttachments(outlookItem, out attachmentsOutput))
            {
                // Outlook collections are indexed from 1, so the loop runs from 1 to Count
                // inclusive, and index 0 is never used.
                for (int i = 1; i <= attachmentsOutput.Count; i++)
                {
                    result.Add(attachmentsOutput[i]);
                }
                attachments = result;
                return true;
            }
            attachments = null;
            return false;
        }
        /// <summary>
        /// Only mail and meeting items expose a Recipients collection here. Reports and documents
        /// return false, which is why GetParticipants takes a separate path for report items.
        /// </summary>
        public static bool GetRecipients(object outlookItem, out Microsoft.Office.Interop.Outlook.Recipients recipients)
        {
            bool isRecipients = false;
            recipients = null;

            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                recipients = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).Recipients;
                isRecipients = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                recipients = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).Recipients;
                isRecipients = true;
            }            

            return isRecipients;
        }        
        /// <summary>
        /// Builds a flat metadata dictionary for mail, meeting and report items and then maps it
        /// through the configuration file. GetParticipants returns null for other types;
        /// itemParticipants is used only inside the three type branches, so that null is never
        /// dereferenced. The return value tells whether any raw property was added.
        /// messageProperties is still set from the mapped result when the raw dictionary is empty.
        /// </summary>
        public static bool GetMessageProperties(object outlookItem, out IDictionary<string, object> messageProperties)
        {
            var hasProps = false;
            var props = new Dictionary<string, object>();
            var itemParticipants = GetParticipants(outlookItem);

            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                var mailItem = outlookItem as Microsoft.Office.Interop.Outlook.MailItem;

                #region MailItem Metadata
                // Mail recipients arrive as display strings such as "Sales; Support". GetAddresses
                // and GetAddressTypes split them on ';' and look up each name in the participant
                // table, so an address appears only for names that were also found among the
                // recipients or as the sender.
                MappingConfig.AddProperty(props, "From", mailItem.SenderName);
                MappingConfig.AddProperty(props, "From-Address", itemParticipants.GetAddresses(mailItem.SenderName));
                MappingConfig.AddProperty(props, "From-Type", itemParticipants.GetAddressTypes(mailItem.SenderName));
                MappingConfig.AddProperty(props, "To", mailItem.To);
                MappingConfig.AddProperty(props, "To-Address", itemParticipants.GetAddresses(mailItem.To));
                MappingConfig.AddProperty(props, "To-Type", itemParticipants.GetAddressTypes(mailItem.To));
                MappingConfig.AddProperty(props, "Cc", mailItem.CC);
                MappingConfig.AddProperty(props, "Cc-Address", itemParticipants.GetAddresses(mailItem.CC));
                MappingConfig.AddProperty(props, "Cc-Type", itemParticipants.GetAddressTypes(mailItem.CC));
                MappingConfig.AddProperty(props, "Bcc", mailItem.BCC);
                MappingConfig.AddProperty(props, "Bcc-Address", itemParticipants.GetAddresses(mailItem.BCC));
                MappingConfig.AddProperty(props, "Bcc-Type", itemParticipants.GetAddressTypes(mailItem.BCC));
                // Mail items pass their HTMLBody to the attachment helper, while the meeting and
                // report branches pass null. The bool result is stored as its string form.
                MappingConfig.AddProperty(props, "Attachment", AttachmentHelper.HasPaperClipAttachments(mailItem, mailItem.Attachments, mailItem.HTMLBody).ToString());
                MappingConfig.AddProperty(props, "Categories", mailItem.Categories);
                MappingConfig.AddProperty(props, "Conversation", mailItem.ConversationTopic);
                // Importance and Sensitivity are stored as the integer value of their enums, not
                // as the enum names.
                MappingConfig.AddProperty(props, "Importance", (int)mailItem.Importance);
                // ToString uses the current culture's format. The UTC variant converts from local
                // time first, so both strings describe the same instant.
                MappingConfig.AddProperty(props, "Received", mailItem.ReceivedTime.ToString());
                MappingConfig.AddProperty(props, "Received-UTC", mailItem.ReceivedTime.ToUniversalTime().ToString());
                MappingConfig.AddProperty(props, "Sensitivity", (int)mailItem.Sensitivity);
                MappingConfig.AddProperty(props, "Sent", mailItem.SentOn.ToString());
                MappingConfig.AddProperty(props, "Sent-UTC", mailItem.SentOn.ToUniversalTime().ToString());
                MappingConfig.AddProperty(props, "Signed-By", mailItem.SentOnBehalfOfName);
                MappingConfig.AddProperty(props, "Subject", mailItem.Subject);
                MappingConfig.AddProperty(props, "Title", mailItem.Subject);
                // Subject is stored under three keys here. The meeting branch stores only Subject
                // and Title.
                MappingConfig.AddProperty(props, "Email Subject", mailItem.Subject);
                #endregion
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                var meetingItem = outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem;

                #region MeetingItem Metadata
                // GetAddresses and GetAddressTypes already return an empty string for null, so the
                // coalescing changes only the stored From value, which becomes empty instead of
                // null.
                MappingConfig.AddProperty(props, "From", meetingItem.SenderName ?? string.Empty);
                MappingConfig.AddProperty(props, "From-Address", itemParticipants.GetAddresses(meetingItem.SenderName ?? string.Empty));
                MappingConfig.AddProperty(props, "From-Type", itemParticipants.GetAddressTypes(meetingItem.SenderName ?? string.Empty));
                // For meetings, the To fields come from the Recipients collection rather than a
                // display string, so each recipient is matched one by one, and GetNames keeps each
                // matched name in its original case. Meetings add no Cc, Bcc or Categories keys.
                MappingConfig.AddProperty(props, "To", itemParticipants.GetNames(meetingItem.Recipients));
                MappingConfig.AddProperty(props, "To-Address", itemParticipants.GetAddresses(meetingItem.Recipients));
                MappingConfig.AddProperty(props, "To-Type", itemParticipants.GetAddressTypes(meetingItem.Recipients));
                MappingConfig.AddProperty(props, "Attachment", AttachmentHelper.HasPaperClipAttachments(meetingItem, meetingItem.Attachments, null).ToString());
                MappingConfig.AddProperty(props, "Conversation", meetingItem.ConversationTopic);
                MappingConfig.AddProperty(props, "Importance", (int)meetingItem.Importance);
                MappingConfig.AddProperty(props, "Received", meetingItem.ReceivedTime.ToString());
                MappingConfig.AddProperty(props, "Received-UTC", meetingItem.ReceivedTime.ToUniversalTime().ToString());
                MappingConfig.AddProperty(props, "Sensitivity", (int)meetingItem.Sensitivity);
                MappingConfig.AddProperty(props, "Sent", meetingItem.SentOn.ToString());
                MappingConfig.AddProperty(props, "Sent-UTC", meetingItem.SentOn.ToUniversalTime().ToString());
                MappingConfig.AddProperty(props, "Subject", meetingItem.Subject);
                MappingConfig.AddProperty(props, "Title", meetingItem.Subject);
                #endregion
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                #region Report Metadata
                // Report sender, receiver and times come from MapiPropertyInspector. Each group is
                // added only when a value was found, so those keys are absent rather than empty.
                var reportItem = outlookItem as Microsoft.Office.Interop.Outlook.ReportItem;

                var senderName = MapiPropertyInspector.GetSenderName(reportItem);
                if (!string.IsNullOrEmpty(senderName))
                {
                    MappingConfig.AddProperty(props, "From", senderName);
                    MappingConfig.AddProperty(props, "From-Address", itemParticipants.GetAddresses(senderName));
                    MappingConfig.AddProperty(props, "From-Type", itemParticipants.GetAddressTypes(senderName));
                }

                var receiverName = MapiPropertyInspector.GetReceiverName(reportItem);
                if (!string.IsNullOrEmpty(receiverName))
                {
                    MappingConfig.AddProperty(props, "To", receiverName);
                    MappingConfig.AddProperty(props, "To-Address", itemParticipants.GetAddresses(receiverName));
                    MappingConfig.AddProperty(props, "To-Type", itemParticipants.GetAddressTypes(receiverName));
                }

                var hasPaperClipAttachments = AttachmentHelper.HasPaperClipAttachments(reportItem, reportItem.Attachments, null);

                MappingConfig.AddProperty(props, "Attachment", hasPaperClipAttachments.ToString());
                MappingConfig.AddProperty(props, "Conversation", reportItem.ConversationTopic);
                MappingConfig.AddProperty(props, "Importance", (int)reportItem.Importance);
                MappingConfig.AddProperty(props, "Sensitivity", (int)reportItem.Sensitivity);
                MappingConfig.AddProperty(props, "Categories", reportItem.Categories);

                // In this branch, Sent and Received are stored as local-time strings, while
                // Sent-UTC and Received-UTC hold the DateTime values returned by the inspector.
                // The mail and meeting branches store strings for all four keys.
                DateTime? sentOn = MapiPropertyInspector.GetSentTime(reportItem);
                if (sentOn != null)
                {
                    MappingConfig.AddProperty(props, "Sent", sentOn.Value.ToLocalTime().ToString());
                    MappingConfig.AddProperty(props, "Sent-UTC", sentOn.Value);
                }

                var receivedTime = MapiPropertyInspector.GetReceivedTime(reportItem);
                if (receivedTime != null)
                {
                    MappingConfig.AddProperty(props, "Received", receivedTime.Value.ToLocalTime().ToString());
                    MappingConfig.AddProperty(props, "Received-UTC", receivedTime.Value);
                }
                MappingConfig.AddProperty(props, "Title", reportItem.Subject);
                MappingConfig.AddProperty(props, "Subject", reportItem.Subject);
                MappingConfig.AddProperty(props, "Email Subject", reportItem.Subject);
                #endregion
            }

            // Counted before mapping, so the result reflects only the raw properties gathered
            // above.
            if (props.Count > 0)
            {
                hasProps = true;
            }

            // The mapping file is read from a fixed path under the working folder on every call,
            // after the raw properties are complete.
            var mappingConfig = General.Configuration.MappingConfig.Read(System.IO.Path.Combine(Galsarel.General.AppSettings.WorkingFolder, @"configuration\metadata\GalsarelMappingConfig.xml"));

            messageProperties = mappingConfig.AddMappedProperties(props);

            return hasProps;
        }
        /// <summary>
        /// Calls Save through late binding, so any object with a Save method can be saved. Null
        /// returns false at once, and an object without Save returns false through the binder
        /// exception. Other exceptions raised by Save are not caught here.
        /// </summary>
        public static bool Save(object outlookItem)
        {
            if (outlookItem == null)
            {
                return false;
            }

            dynamic outlookItem_ = outlookItem;

            try
            {
                outlookItem_.Save();
                return true;
            }
            catch (RuntimeBinderException)
            {
                LoggingManager.Instance.Debug("OutlookItemUtility - Unable to Save item.");

                return false;
            }
        }
        /// <summary>
        /// Writes the item to path. Mail, meeting and report items are saved as Unicode MSG files,
        /// and attachments are saved with SaveAsFile. Any exception is caught and logged with the
        /// item's name, and the method returns false. A non-null item of another type returns false
        /// without logging.
        /// </summary>
        public static bool SaveAs(object outlookItem, string path, Microsoft.Office.Interop.Outlook.OlSaveAsType? saveType = null)
        {
            if (outlookItem == null)
            {
                return false;
            }
            bool success = false;
            try
            {
                if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
                {
                    (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).SaveAs(path, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSGUnicode);
                    success = true;
                }
                else if (outlookItem is Microsoft.Office.Interop.Outlook.Attachment)
                {
                    (outlookItem as Microsoft.Office.Interop.Outlook.Attachment).SaveAsFile(path); ;
                    success = true;
                }
                else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
                {
                    (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).SaveAs(path, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSGUnicode);
                    success = true;
                }
                else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
                {
                    (outlookItem as Microsoft.Office.Interop.Outlook.ReportItem).SaveAs(path, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSGUnicode);
                    success = true;
                }
            }
            catch
            {
                // GetName is used here only for the log text; a type without a name logs an empty
                // string.
                string name = string.Empty;
                LoggingManager.Instance.Debug("[OutlookItemUtility] - Unable to save Outlook item '{0}' as '{1}'", GetName(outlookItem, out name) ? name : string.Empty, path);
            }
            return success;
        }
        #endregion
        #region Helper functions
        /// <summary>
        /// Produces "&lt;body&gt;.msg" for message-like items, with the body laid out by
        /// MakeNewFormattedFileBody. Subject, topic and sender are first cleaned of invalid file
        /// name characters, and a missing subject or topic falls back to the resource default name.
        /// Any exception while gathering replaces the whole body with that default. The body is
        /// then cut to 121 characters; for example, a 140-character body is cut to 121 characters
        /// and becomes 125 with ".msg".
        /// </summary>
        private static string GetNewFormattedFileName(object outlookItem)
        {
            var result = string.Empty;

            var maxPathSize = 125;//-4 :.msg
            var extension = ".msg";
            // 125 minus the 4 characters of ".msg" leaves 121 characters for the body.
            int maxLengthFileName = maxPathSize - extension.Length;
            try
            {
                #region Get Message Properties
                var name = string.Empty;
                if (GetName(outlookItem, out name))
                {
                    RemoveInvalidFileNameChars(ref name);
                }
                else
                {
                    name = Galsarel.General.Resources.Strings.Default_Filename;
                }

                var conversation = string.Empty;
                if (GetConversation(outlookItem, out conversation))
                {
                    RemoveInvalidFileNameChars(ref conversation);
                }
                else
                {
                    conversation = Galsarel.General.Resources.Strings.Default_Filename;
                }
                var senderName = string.Empty;
                DateTime? sentOn = null;
                // The sent time is read only when the item has a non-empty sender. Otherwise the
                // current MAPI user's name stands in and sentOn stays null, which
                // MakeNewFormattedFileBody replaces with the current time.
                if (GetSenderName(outlookItem, out senderName) && !string.IsNullOrEmpty(senderName))
                {
                    GetSentOn(outlookItem, out sentOn);
                }
                else
                {
                    // If the session or its user cannot be read, the exception falls to the catch
                    // below, and the default name is used.
                    senderName = HostAddIn.GetMapiSession().CurrentUser.Name.Trim();
                }

                // Cleaning happens on both paths, so the session user's name gets the same
                // treatment as a sender name.
                RemoveInvalidFileNameChars(ref senderName);
                result = MakeNewFormattedFileBody(senderName, sentOn, name, conversation);
                #endregion
            }
            catch (Exception)
            {
                result = Galsarel.General.Resources.Strings.Default_Filename;
            }

            // Truncation also applies to the default name and cuts by characters, so it can split
            // a word or leave a trailing space before the extension.
            if (result.Length > maxLengthFileName)
            {
                result = result.Substring(0, maxLengthFileName);
            }
            return (result + extension);
        }
        /// <summary>
        /// Replaces each character in the platform's invalid file name set with a space, trims,
        /// then collapses runs of spaces. For example, "Re: Q1/Q2" becomes "Re  Q1 Q2" after
        /// replacement and "Re Q1 Q2" after the split and join. A name made only of invalid
        /// characters ends up empty.
        /// </summary>
        private static void RemoveInvalidFileNameChars(ref string name)
        {
            //- \ / : * ? " < > |
            name = System.IO.Path.GetInvalidFileNameChars()
                       .Aggregate(name, (curr, ch) => { return curr.Replace(ch.ToString(), " "); })
                        .Trim();
            //Remove extra space
            var names = name.Split(' ').Where(s => !string.IsNullOrWhiteSpace(s));
            // Splitting on ' ' and dropping whitespace-only pieces is what turns repeated spaces
            // into single ones.
            name = string.Join(" ", names);
        }
        /// <summary>
        /// The pattern comes from the MsgFilenameFormat local setting and falls back to a default
        /// when blank. Arguments are fixed by position: {0} is the trimmed sender, {1} is the sent
        /// time (DateTime.Now when null), {2} is the subject and {3} is the conversation. The
        /// default uses only the first three. A malformed pattern, or one with an index above 3,
        /// makes string.Format throw; when called from GetNewFormattedFileName, that exception
        /// lands in its catch and yields the default name.
        /// </summary>
        public static string MakeNewFormattedFileBody(string senderName, DateTime? sentOn, string subject, string conversation)
        {
            var format = Galsarel.General.Configuration.LocalSettings.Value("MsgFilenameFormat");
            if (string.IsNullOrWhiteSpace(format))
            {
                // The default gives the sender, the date as two-digit day, abbreviated month and
                // two-digit year, a space, the time as HH.mm.ss, then the subject, joined by '_'.
                // For example, sender "Sales" and subject "Budget" give "Sales_", the date and
                // time, then "_Budget". No format provider is passed, so the month abbreviation
                // follows the current culture.
                format = "{0}_{1:ddMMMyy HH.mm.ss}_{2}";
            }

            return string.Format(format, senderName.Trim(), sentOn ?? DateTime.Now, subject, conversation);
        }
        /// <summary>
        /// Builds the table that GetMessageProperties uses to turn display names into addresses and
        /// address types, keyed by the lower-cased name. A report contributes its single receiver,
        /// and mail and meeting items contribute each recipient, keeping the first entry when two
        /// share a name. The sender is added last, and only if no recipient already holds that key,
        /// so a sender who is also a recipient keeps the recipient's address data. Other item types
        /// get null.
        /// </summary>
        private static Participants GetParticipants(object outlookItem)
        {
            if (!(outlookItem is Microsoft.Office.Interop.Outlook.MailItem) &&
                    !(outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
                    && !(outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
                    )
            {
                return null;
            }

            var participants = new Participants();

            if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                var reportItem = outlookItem as Microsoft.Office.Interop.Outlook.ReportItem;
                var receiveName = MapiPropertyInspector.GetReceiverName(reportItem);
                var receiveAddress = MapiPropertyInspector.GetSmtpAddressForRecipient(reportItem);
                // The receiver address comes from an SMTP lookup, so its type is set to "SMTP".
                // The entry is added only when both name and address are non-empty.
                var receiveAddressType = "SMTP";

                if (!string.IsNullOrEmpty(receiveName) && !string.IsNullOrEmpty(receiveAddress) && !string.IsNullOrEmpty(receiveAddressType))
                {
                    var key = receiveName.ToLowerInvariant();
                    participants.Add(key,
                        new Participant()
                        { Name = receiveName, Address = receiveAddress, AddressType = receiveAddressType });
                }
            }
            else
            {
                Microsoft.Office.Interop.Outlook.Recipients recipients = null;
                if (GetRecipients(outlookItem, out recipients))
                {
                    foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in recipients)
                    {
                        // Lower-casing the key makes the later name lookups case-insensitive.
                        var key = recipient.Name.ToLowerInvariant();
                        if (!participants.ContainsKey(key))
                        {
                            var addr = MapiPropertyInspector.GetSmtpAddressForRecipient(recipient);
                            var addrType = "SMTP";
                            // When no SMTP address is found, the recipient's own address and its
                            // address entry's type are stored instead.
                            if (string.IsNullOrWhiteSpace(addr))
                            {
                                addr = recipient.Address;
                                addrType = recipient.AddressEntry.Type;
                            }
                            participants.Add(key, new Participant()
                            { Name = recipient.Name, Address = addr, AddressType = addrType });
                        }
                    }
                }
            }
            // For reports, the name comes from MapiPropertyInspector. For mail and meeting items
            // it is SenderName coalesced to empty, so a sender without a name is stored under the
            // empty key.
            string senderName;
            GetSenderName(outlookItem, out senderName);
            var senderkey = senderName.ToLowerInvariant();
            if (!participants.ContainsKey(senderkey))
            {
                // The address is resolved through a fallback chain: an SMTP lookup on the item,
                // then for mail items a second lookup on its Sender entry, and finally the raw
                // sender address. The type stays "SMTP" unless that raw value lacks '@'; in that
                // case the item's own sender type is used. A report that reaches the raw step gets
                // an empty address, so its type comes from the inspector.
                var addr = MapiPropertyInspector.GetSmtpAddressForSender(outlookItem);
                var addrType = "SMTP";
                if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem && string.IsNullOrWhiteSpace(addr))
                {
                    addr = MapiPropertyInspector.GetSmtpAddressForSender((outlookItem as Microsoft.Office.Interop.Outlook.MailItem).Sender);
                }
                if (string.IsNullOrWhiteSpace(addr))
                {
                    GetSenderEmailAddress(outlookItem, out addr);
                    if (!addr.Contains("@"))
                    {
                        GetSenderEmailType(outlookItem, out addrType);
                    }
                }
                participants.Add(senderkey, new Participant() { Name = senderName, Address = addr, AddressType = addrType });
            }

            return participants;
        }

        /// <summary>
        /// A dictionary keyed by lower-cased display name, with helpers that turn names into a ";
        /// "-joined string of addresses, types or names. Names not found in the table are skipped,
        /// so the output can have fewer entries than the input, in input order.
        /// </summary>
        private class Participants : Dictionary<string, Participant>
        {
            /// <summary>
            /// For example, with "sales" and "support" in the table, "Sales; Support; Other" yields
            /// the two known addresses joined by "; ", and "Other" is dropped. Null input, or input
            /// with no known names, gives an empty string.
            /// </summary>
            public string GetAddresses(string names)
            {
                var result = string.Empty;
                if (names != null)
                {
                    var splitNames = names.Split(';');

                    foreach (var split in splitNames)
                    {
                        var name = split.ToLowerInvariant().Trim();
                        if (ContainsKey(name))
                        {
                            if (result != string.Empty)
                            {
                                result += "; ";
                            }
                            result += this[name].Address;
                        }
                    }
                }
                return result.Trim();
            }
            /// <summary>
            /// Walks the names exactly as GetAddresses(string) does but emits AddressType, so for
            /// the same input both strings list the matching names in the same order.
            /// </summary>
            public string GetAddressTypes(string names)
            {
                var result = string.Empty;
                if (names != null)
                {
                    var splitNames = names.Split(';');

                    foreach (var split in splitNames)
                    {
                        var name = split.ToLowerInvariant().Trim();
                        if (ContainsKey(name))
                        {
                            if (result != string.Empty)
                            {
                                result += "; ";
                            }
                            result += this[name].AddressType;
                        }
                    }
                }
                return result.Trim();
            }
            /// <summary>
            /// Returns the recipients' names in their original case, but only those present in the
            /// table. GetNames and both Recipients overloads below apply the same test to each
            /// recipient, so their entries correspond one to one. Unlike GetParticipants, these
            /// helpers do not skip repeated names, so a duplicate recipient appears twice.
            /// </summary>
            public string GetNames(Microsoft.Office.Interop.Outlook.Recipients recipients)
            {
                var result = string.Empty;
                if (recipients != null)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in recipients)
                    {
                        var name = recipient.Name.ToLowerInvariant().Trim();

                        if (ContainsKey(name))
                        {
                            if (result != string.Empty)
                            {
                                result += "; ";
                            }
                            result += recipient.Name;
                        }
                    }
                }

                return result.Trim();
            }
            public string GetAddresses(Microsoft.Office.Interop.Outlook.Recipients recipients)
            {
                var result = string.Empty;
                if (recipients != null)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in recipients)
                    {
                        var name = recipient.Name.ToLowerInvariant().Trim();

                        if (ContainsKey(name))
                        {
                            if (result != string.Empty)
                            {
                                result += "; ";
                            }
                            result += this[name].Address;
                        }
                    }
                }

                return result.Trim();
            }
            public string GetAddressTypes(Microsoft.Office.Interop.Outlook.Recipients recipients)
            {
                var result = string.Empty;
                if (recipients != null)
                {
                    foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in recipients)
                    {
                        var name = recipient.Name.ToLowerInvariant().Trim();

                        if (ContainsKey(name))
                        {
                            if (result != string.Empty)
                            {
                                result += "; ";
                            }
                            result += this[name].AddressType;
                        }
                    }
                }

                return result.Trim();
            }

        }
        /// <summary>
        /// One table entry: the display name as given, the resolved address, and its type, such as
        /// "SMTP".
        /// </summary>
        private class Participant
        {
            public string Name { get; set; }
            public string Address { get; set; }
            public string AddressType { get; set; }
        }
        #endregion
        #region MailItem Helper Methods
        /// <summary>
        /// SenderName is used for mail and meeting items, coalesced to empty; reports use the MAPI
        /// inspector. Documents and attachments return false with an empty name.
        /// </summary>
        private static bool GetSenderName(object outlookItem, out string senderName)
        {
            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                senderName = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).SenderName ?? string.Empty;
                return true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                senderName = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).SenderName ?? string.Empty;
                return true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                senderName = MapiPropertyInspector.GetSenderName(outlookItem as Microsoft.Office.Interop.Outlook.ReportItem);
                return true;
            }
            else
            {
                senderName = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// Reports are not handled here and return false with an empty address. In GetParticipants,
        /// that empty value sends reports on to GetSenderEmailType.
        /// </summary>
        private static bool GetSenderEmailAddress(object outlookItem, out string senderEmailAddress)
        {
            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                senderEmailAddress = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).SenderEmailAddress ?? string.Empty;
                return true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                senderEmailAddress = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).SenderEmailAddress ?? string.Empty;
                return true;
            }
            else
            {
                senderEmailAddress = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// Unlike GetSenderEmailAddress, this covers reports through the inspector. The mail and
        /// meeting values are coalesced to empty.
        /// </summary>
        private static bool GetSenderEmailType(object outlookItem, out string senderEmailType)
        {
            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                senderEmailType = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).SenderEmailType ?? string.Empty;
                return true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                senderEmailType = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).SenderEmailType ?? string.Empty;
                return true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                senderEmailType = MapiPropertyInspector.GetAddressTypeForSender(outlookItem as Microsoft.Office.Interop.Outlook.ReportItem);
                return true;
            }
            else
            {
                senderEmailType = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// Mail and meeting SentOn values are plain DateTime values placed into the nullable out.
        /// The report path passes on the inspector's nullable result, which the callers check for
        /// null.
        /// </summary>
        private static bool GetSentOn(object outlookItem, out DateTime? sentOn)
        {
            var result = false;
            sentOn = null;
            if (outlookItem is Microsoft.Office.Interop.Outlook.MailItem)
            {
                sentOn = (outlookItem as Microsoft.Office.Interop.Outlook.MailItem).SentOn;
                result = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.MeetingItem)
            {
                sentOn = (outlookItem as Microsoft.Office.Interop.Outlook.MeetingItem).SentOn;
                result = true;
            }
            else if (outlookItem is Microsoft.Office.Interop.Outlook.ReportItem)
            {
                sentOn = MapiPropertyInspector.GetSentTime(outlookItem as Microsoft.Office.Interop.Outlook.ReportItem);
                result = true;
            }
            return result;
        }
        #endregion
    }
}
