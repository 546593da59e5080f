namespace Galsarel.Outlook.Interfaces.Enums
{
    /// <summary>
    /// Attachment is kept separate from Email so that attachments can be uploaded without their
    /// message.
    /// </summary>
    public enum UploadItemType { Item, Email, Attachment }
}
