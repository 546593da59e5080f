namespace Galsarel.General.Interfaces
{
    /// <summary>
    /// Tells whether an item comes from local storage or from Outlook.
    /// </summary>
    public enum SourceType { FromLocal, FromOutlook }

    /// <summary>
    /// Negative values, so they stay apart from any non-negative item ID.
    /// </summary>
    public enum SpecialItemId
    {
        // Special case streams that are top-level folders that contain the real sub-folders.
        // This keeps everything nice and hierarchical.

        AccountsFolder = -100,
        StreamsFolder = -200,
        RecoveredItemsFolder = -300,
        OneTimeDiscoveryFolder = -400,
        /// <summary>
        /// Equal to the -500 prefix times 1000, so -500 x 1000 = -500000.
        /// </summary>
        GroupingFolder = -500000      // ALWAYS LAST PREFIX x 1000
    }
}
