using System;
using Microsoft.Office.Interop.Outlook;
using Galsarel.General;

using Exception = System.Exception;

namespace Galsarel.Outlook
{
    public class AttachmentHelper
    {
        private static bool IsContentIdReferencedInHtml(string html, string contentId)
        {
            // Only a double-quoted "cid:<id>" matches, ignoring case. An unquoted or single-quoted
            // src does not match. A null body is never a match.
            return ((html != null) && (-1 < html.IndexOf("\"cid:" + contentId + "\"", StringComparison.InvariantCultureIgnoreCase)));
        }

        /// <summary>
        /// Any failure reading the property gives null, so a missing property counts as absent.
        /// </summary>
        private static string GetStringProperty(Microsoft.Office.Interop.Outlook.Attachment att, string propertyName)
        {
            try
            {
                return att.PropertyAccessor.GetProperty(propertyName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Outlook attachment indexes are 1-based. Every attachment is checked, with no early exit.
        /// A mail item with an empty body, or an item that is neither mail nor meeting, gives
        /// false.
        /// </summary>
        public static bool HasPaperClipAttachments(object outlookItem, Attachments attachments, string htmlBody = null)
        {
            var ret = false;
            for (var i = 1; i <= attachments.Count; ++i)
            {
                var att = attachments[i];
                var attachType = att.Type;
                if ((outlookItem as MailItem) != null && !string.IsNullOrEmpty(htmlBody))
                {
                    ret |= IsPaperClipAttachment(att, htmlBody);
                }
                else if ((outlookItem as MeetingItem) != null)
                {
                    // attachments on a meeting item won't have a content ID (an identifier referenced in HTML to become an embedded attachment)
                    // so only the attachment type decides whether the item shows the 'attachment' paper clip indicator.
                    ret |= (attachType == OlAttachmentType.olByValue);
                }
            }

            return ret;
        }

        /// <summary>
        /// Stops at the first visible attachment. An attachment that throws while being checked
        /// counts as visible. A failure outside that loop is logged and gives false.
        /// </summary>
        public static bool HasPaperClipAttachments(object outlookItem)
        {
            var ret = false;
            try
            {
                var mailItem = (outlookItem as MailItem);
                var meetingItem = (outlookItem as MeetingItem);

                if (mailItem != null)
                {
                    var attCount = mailItem.Attachments.Count;
                    for (var j = 1; j <= attCount; ++j)
                    {
                        try
                        {
                            // HTMLBody is read from the item again for each attachment.
                            if (IsPaperClipAttachment(mailItem.Attachments[j], mailItem.HTMLBody))
                            {
                                ret = true;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
                else if (meetingItem != null)
                {
                    // only need to know if attachments exist, not whether they are hidden or in the HTML body.
                    var attCount = meetingItem.Attachments.Count;
                    for (var j = 1; j <= attCount; ++j)
                    {
                        try
                        {
                            if(meetingItem.Attachments[j].Type == OlAttachmentType.olByValue)
                            {
                                ret = true;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LocalLogger.Instance.Error(ex, "Unexpected error determining whether item has attachments. ");
            }
            return ret;
        }

        /// <summary>
        /// Starts as visible and stays visible on any failure. Only an attachment that has a
        /// content ID, and whose MIME type is not a never-embedded one, can be ruled out.
        /// </summary>
        public static bool IsPaperClipAttachment(Microsoft.Office.Interop.Outlook.Attachment att, string htmlBody)
        {
            // This is an attachment and not a LINK
            var ret = true;
            try
            {
                LocalLogger.Instance.Info("Determining if \"{0}\" should be treated as a visible attachment.", att.DisplayName ?? "<Unknown>");
                var contentId = GetStringProperty(att, "http://schemas.microsoft.com/mapi/proptag/0x3712001F"); ;
                var mimeType = GetStringProperty(att, "http://schemas.microsoft.com/mapi/proptag/0x370E001F");
                if (!string.IsNullOrEmpty(contentId) && !IsAttachmentMimeTypeNeverEmbedded(mimeType))
                {
                    bool hiddenAttachment = false;
                    // Attachments can be hidden--see http://blogs.msdn.com/b/stephen_griffin/archive/2007/09/29/mime-attachments-which-are-by-default-hidden-from-the-message-view-window.aspx
                    // for more details. In short, though, if PR_ATTACHMENT_HIDDEN property is set to true, then we want to treat this as NOT an attachment.
                    // It's also possible the hidden property doesn't even exist, in which case the attachment is not treated as hidden.
                    try
                    {
                        var prop = att.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x7FFE000B");
                        // A missing property throws and a non-bool value fails the cast; both end
                        // as not hidden.
                        hiddenAttachment = (bool)prop;
                    }
                    catch (Exception)
                    {
                        hiddenAttachment = false;
                    }

                    // if attached as inline (embedded, aka PR_ATTACH_CONTENT_ID) not a file attachment anymore
                    if (!string.IsNullOrEmpty(contentId) && IsContentIdReferencedInHtml(htmlBody, contentId))
                    {
                        ret = false;
                        LocalLogger.Instance.Info("While technically an attachment, \"{0}\" is not treated as such by Galsarel because this attachment is embedded and referenced in the message HTML.", att.DisplayName ?? "<Unknown>");
                    }
                    // if attachment is explicitly marked hidden
                    else if (hiddenAttachment)
                    {
                        ret = false;
                        LocalLogger.Instance.Info("While technically an attachment, \"{0}\" is not treated as such by Galsarel because this attachment is explicitly marked hidden.", att.DisplayName ?? "<Unknown>");
                    }
                    else
                    {
                        LocalLogger.Instance.Info("YES, \"{0}\" will be treated as a visible attachment.", att.DisplayName ?? "<Unknown>");
                    }
                }
                else
                {
                    LocalLogger.Instance.Info("YES, \"{0}\" will be treated as a visible attachment.", att.DisplayName ?? "<Unknown>");
                }
            }
            catch (Exception)
            {
                LocalLogger.Instance.Warn("Unexpected results inspecting attachment, \"{0}\" for visibility. It will be treated as visible.", att.DisplayName ?? "<Unknown>");
            }
            return ret;
        }

        // Important: Keep in sync with AttachmentHandler's function
        private static bool IsAttachmentMimeTypeNeverEmbedded(string mimetype)
        {
            // Attachments with MIME types "application/octet-stream" or "message/rfc822" NEVER show up as inline embedded links in Outlook Clients and treated as plainly visible attachments.
            return ((mimetype != null) && (mimetype == "application/octet-stream" || mimetype == "message/rfc822"));
        }
    }
}
