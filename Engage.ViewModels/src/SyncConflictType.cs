namespace Engage.ViewModels
{
    /// <summary>
    /// Defines the different types of conflicts than can occur during a sync.
    /// </summary>
    public enum SyncConflictType
    {
        /// <summary>
        /// A sync conflict is either about naming or about properties.
        /// </summary>
        Naming,
        Properties,
    }
}
