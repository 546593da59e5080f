namespace Galsarel.Notifications.Interfaces.Enums
{
    /// <summary>
    /// How urgent a notification is; the ribbon's sync button shows one icon for each.
    /// </summary>
    public enum NoteUrgency { Debug, Normal, Warning, Alert, Critical, High }
}
