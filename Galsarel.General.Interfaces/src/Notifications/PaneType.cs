namespace Galsarel.Notifications.Interfaces
{
    /// <summary>
    /// The notification pane a tile is shown in. The add-in sets up two panes: the docked sync pane
    /// (Syncing) and the modal dialog window (AlertDialog). Sync names the sync pane too, and the
    /// other names are the places the parts show their dialog tiles, all of which go to the dialog window.
    /// </summary>
    public enum PaneType
    {
        Syncing,
        AlertDialog,
        Sync = Syncing,
        Default = AlertDialog,
        StandardPane = AlertDialog,
        ErrorPane = AlertDialog,
        RightToolWindow = AlertDialog,
        Command = AlertDialog,
        Modal = AlertDialog,
        EnumBaseModal = AlertDialog,
        Toast = AlertDialog,
        Upload = AlertDialog,
        History = AlertDialog
    }
}
