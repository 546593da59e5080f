namespace Engage.ViewModels
{
    /// <summary>
    /// The tags chosen in a managed metadata picker, and the list and item view models it hands to the host.
    /// </summary>
    public class ManagedMetadataTagCollection : ExtendedObservableCollection<ISetValueHolder> { }

    public class ManagedMetadataListViewModel { }

    public class ManagedMetadataItemViewModel { }
}
