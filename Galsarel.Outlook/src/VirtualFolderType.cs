namespace Galsarel.Outlook
{
    /// <summary>
    /// The sync-engine IDs of the system folders that the engine does not hold (see PSTManager).
    /// </summary>
    public enum VirtualFolderType
    {
        StreamsRootVirtualFolder = -200,
    }
}
