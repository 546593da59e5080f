namespace Galsarel.Outlook.Interfaces.Enums
{
    /// <summary>
    /// CopyAsPdf is a copy that converts the content, so the source item is kept.
    /// </summary>
    public enum UploadModeType { Unknown, Copy, Move, CopyAsPdf }
}
