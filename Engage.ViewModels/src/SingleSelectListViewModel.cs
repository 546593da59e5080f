/*
 * Wraps another list view model, shares its collection, and adds a selected item that can be set
 * directly or by index. The index is never stored. Each read recomputes it with IndexOf, so it
 * follows the item when the list reorders and reads -1 when the selected item is not in the list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Engage.ViewModels
{
    /// <summary>
    /// Decorator for IListViewModels, adding a selected view model and its index.
    /// </summary>
    /// <typeparam name="TViewModel"></typeparam>
    public class SingleSelectListViewModel<TViewModel> : IListViewModel<TViewModel>, INotifyPropertyChanged
    {
        public ObservableCollection<TViewModel> ListViewModels
        {
            get { return m_listViewModel.ListViewModels; }
        }

        public SingleSelectListViewModel(IListViewModel<TViewModel> listViewModel)
        {
            m_listViewModel = listViewModel;
            // Selects the first item, or the default value when the list is empty.
            SelectedViewModelIndex = 0;
        }
        
        public int SelectedViewModelIndex
        {
            get
            {
                return ListViewModels.IndexOf(SelectedViewModel);
            }
            set
            {
                // An out-of-range index, such as 5 in a three-item list or -1, clears the
                // selection to the default value. Setting the index raises PropertyChanged twice,
                // first for SelectedViewModel and then for SelectedViewModelIndex.
                if (value > -1 && value < ListViewModels.Count)
                {
                    SelectedViewModel = ListViewModels[value];
                }
                else
                {
                    SelectedViewModel = default(TViewModel);
                }
                FirePropertyChanged();
            }
        }

        public TViewModel SelectedViewModel
        {
            get
            {
                return m_selectedViewModel;
            }
            set
            {
                // There is no equality check, so assigning the current value still raises a
                // notification.
                m_selectedViewModel = value;
                FirePropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        private void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            // A call with no property name is skipped as well as one with no subscribers.
            if (handler == null || string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private IListViewModel<TViewModel> m_listViewModel;
        private TViewModel m_selectedViewModel;
    }
}
