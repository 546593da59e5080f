namespace Galsarel.Outlook.Interfaces.Enums
{
    /// <summary>
    /// Explicit values Show = 0 and Hide = 1 make Show the default value.
    /// The setting "SyncPaneMode" stores a mode as its name's text. ShowSyncPane, Automatic and
    /// Docked name the shown pane, ShowOnFolderSelect, Manual and Floating the hidden one, so a mode
    /// stored by the ribbon is the one the add-in reads. Default, the setting's first value, is
    /// neither and has its own value, so its text stays "Default".
    /// </summary>
    public enum SyncPaneModeType
    {
        Show = 0x00, Hide = 0x01, Default = 0x02,
        ShowSyncPane = Show,
        Automatic = Show,
        Docked = Show,
        ShowOnFolderSelect = Hide,
        Manual = Hide,
        Floating = Hide
    }
}
