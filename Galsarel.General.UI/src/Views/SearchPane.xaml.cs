using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Galsarel.General.Classes;
using Galsarel.General.Messenger;
using Galsarel.General.MessengerArgs;
using Galsarel.General.UI.Classes;

namespace Galsarel.General.UI.Views
{
    /// <summary>
    /// Search dialog over a SearchViewModel (its DataContext). A double-clicked result is opened,
    /// attached, sent as a link, or, when searching for locations, handed to the location picker
    /// as a discovered location of account AccountId; the dialog then closes.
    /// </summary>
    public partial class SearchPane : Window
    {
        private readonly SearchActionContext m_mode;

        public SearchPane(SearchActionContext mode)
        {
            m_mode = mode;
            InitializeComponent();
        }

        /// <summary>
        /// The account whose locations a location search discovers.
        /// </summary>
        public int AccountId { get; set; }

        private void Results_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SearchResultViewModel result = lstResults.SelectedItem as SearchResultViewModel;
            SearchViewModel vm = DataContext as SearchViewModel;
            if (result == null || vm == null)
            {
                return;
            }

            // The result's Path is its full URL.
            switch (m_mode)
            {
                case SearchActionContext.DiscoverLocation:
                    var found = new List<DiscoverySearchResult> { new DiscoverySearchResult { AccountId = AccountId, Name = result.Title, Url = result.Path } };
                    ViewMessenger.Broadcast(ViewMessage.AddDiscoveredSearchLocation, found, ViewTarget.LocationPicker);
                    break;
                case SearchActionContext.Open:
                    ViewMessenger.Broadcast(ViewMessage.DOWNLOAD_AND_OPEN_DOC, new FileLinkArgs { Filename = result.Filename, FileDownloadUrl = result.Path }, ViewTarget.ClientView);
                    break;
                default:
                    if (vm.IsDoubleClickLink)
                    {
                        ViewMessenger.Broadcast(ViewMessage.ADD_MAILITEM_LINK, result.Path, ViewTarget.ClientView);
                    }
                    else
                    {
                        ViewMessenger.Broadcast(ViewMessage.CREATE_MAILITEM_WITH_ATTACHMENTS, new FileLinkArgs { Filename = result.Filename, FileDownloadUrl = result.Path }, ViewTarget.ClientView);
                    }
                    break;
            }
            Close();
        }

        private void GetNext_Click(object sender, RoutedEventArgs e)
        {
            ViewMessenger.Broadcast(ViewMessage.AddSearchResultsContinue, null, ViewTarget.UISearch);
        }
    }
}
