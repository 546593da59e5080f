/*
 * Holds message property names as const strings, which the compiler copies into every caller, so
 * changing a value needs those callers rebuilt. Each address role (From, To, Cc and Bcc) has a
 * base name plus -Address and -Type forms, and Received and Sent each pair with a -UTC form.
 */
using System;

namespace Galsarel.Outlook.Interfaces
{
    public class MsgProperties
    {
        public const string From = "From";
        public const string FromAddress = "From-Address";
        public const string FromType = "From-Type";

        public const string To = "To";
        public const string ToAddress = "To-Address";
        public const string ToType = "To-Type";

        public const string Cc = "Cc";
        public const string CcAddress = "Cc-Address";
        public const string CcType = "Cc-Type";

        public const string Bcc = "Bcc";
        public const string BccAddress = "Bcc-Address";
        public const string BccType = "Bcc-Type";

        public const string Attachment = "Attachment";
        public const string Categories = "Categories";
        public const string Conversation = "Conversation";
        public const string Importance = "Importance";
        public const string Received = "Received";
        public const string ReceivedUTC = "Received-UTC";
        public const string Sensitivity = "Sensitivity";
        public const string Sent = "Sent";
        public const string SentUTC = "Sent-UTC";
        public const string SignedBy = "Signed-By";
        public const string Subject = "Subject";
        public const string Title = "Title";

        /// <summary>
        /// Uses a space rather than a hyphen, and its text differs from Subject.
        /// </summary>
        public const string EmailSubject = "Email Subject";
    }
}
