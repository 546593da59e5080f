namespace Galsarel.Outlook.Interfaces.Enums
{
    /// <summary>
    /// Attachment is kept separate from Email so that attachments can be uploaded without their
    /// message. Items, Emails, MailItem and Attachments are the names the upload window and the
    /// ribbon use for the same three kinds.
    /// </summary>
    public enum UploadItemType
    {
        Item, Email, Attachment,
        Items = Item,
        Emails = Email,
        MailItem = Email,
        Attachments = Attachment
    }
}
