/*
 * View model exposing its child view models as an ObservableCollection.
 */
using System.Collections.ObjectModel;

namespace Engage.ViewModels
{
    public interface IListViewModel<TViewModel>
    {
        ObservableCollection<TViewModel> ListViewModels { get; }
    }
}
