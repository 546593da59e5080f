namespace Galsarel.Outlook.Interfaces.Enums
{
    /// <summary>
    /// Explicit values Show = 0 and Hide = 1 make Show the default value.
    /// </summary>
    public enum SyncPaneModeType { Show = 0x00, Hide = 0x01 }
}
