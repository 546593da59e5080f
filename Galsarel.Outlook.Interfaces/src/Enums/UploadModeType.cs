namespace Galsarel.Outlook.Interfaces.Enums
{
    /// <summary>
    /// CopyAsPdf is a copy that converts the content, so the source item is kept.
    /// The other names are the three modes as the parts name them: Move also mirrors and files the
    /// item (Update, FileMode, FileUpload, MoveToGalsarel, Move_Selections); CopyAsPdf is the PDF
    /// copy, which leaves the attachments out (SendAndFile, BulkUpload, Link, AttachLink, CopyRemove,
    /// CopyRemEmailAtt_Selections, CopyPersonal, CopyContent); Copy keeps the whole message
    /// (CollaborateMode, CopyContentWithMsg, CopyContentAsDefined). The setting stores "Copy",
    /// "Move" or "CopyAsPdf" as text, not through these names.
    /// </summary>
    public enum UploadModeType
    {
        Unknown, Copy, Move, CopyAsPdf,
        Update = Move,
        FileMode = Move,
        FileUpload = Move,
        MoveToGalsarel = Move,
        Move_Selections = Move,
        SendAndFile = CopyAsPdf,
        BulkUpload = CopyAsPdf,
        Link = CopyAsPdf,
        AttachLink = CopyAsPdf,
        CopyRemove = CopyAsPdf,
        CopyRemEmailAtt_Selections = CopyAsPdf,
        CopyPersonal = CopyAsPdf,
        CopyContent = CopyAsPdf,
        CollaborateMode = Copy,
        CopyContentWithMsg = Copy,
        CopyContentAsDefined = Copy
    }
}
