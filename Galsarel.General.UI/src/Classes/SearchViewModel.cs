/*
 * Drives the search dialog: it holds the sites to search, the search text, the result rows, the
 * loading, empty and error flags, and the chosen double-click action. SearchCommand calls
 * TriggerStartSearch, which broadcasts an AddSearchResults request to Hermes or HermesDropbox
 * tagged with a fresh job id. Replies come back one per message through MessageHandler, which
 * keeps only those whose job id still matches. Changing the text or the site clears the results
 * and the job id, so late replies are dropped. A continue message requests the next page with the
 * stored parameters, and a sort message reorders the rows in place. Dispose, also run by the
 * finalizer, deregisters the UISearch target.
 */
using Galsarel.General.Commands;
using Galsarel.General.MessengerArgs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalsarelMessenger = Galsarel.General.Messenger;
using Res = Galsarel.General.Resources;
using IO = System.IO;

namespace Galsarel.General.UI.Classes
{
	public class SearchViewModel : INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Remembers the direction of the last sort so a repeated click on the same column can
		/// reverse it.
		/// </summary>
		private enum SortOrder
		{
			Ascending,
			Descending
		}

		private ObservableCollection<SearchResultViewModel> _searchResults;
		public ObservableCollection<SearchResultViewModel> SearchResults
		{
			get { return _searchResults; }
			set
			{
				_searchResults = value;
				// Only SearchResults is raised here; IsAtLeastOneSearchResult relies on the
				// explicit notifications elsewhere.
				OnPropertyChanged("SearchResults");
			}
		}

		public string SiteName { get; set; }

		private string _searchText;
		public string SearchText
		{
			get { return _searchText; }
			set
			{
				_searchText = value;
				// Resetting clears the job id, so replies still arriving for the previous text are
				// ignored.
				ResetSearchResults();
				OnPropertyChanged("SearchText");
			}
		}
		/// <summary>
		/// Computed with no backing field, so code that changes SearchResults raises this name by
		/// hand.
		/// </summary>
		public bool IsAtLeastOneSearchResult
		{
			get { return SearchResults.Count > 0; }
		}

		/// <summary>
		/// Read in SetupSelectableSites to preselect a site, compared with trailing '/' removed.
		/// </summary>
		public string SearchLocationUrl { get; set; }

		private bool _isLoading;
		public bool IsLoading
		{
			get { return _isLoading; }
			set
			{
				_isLoading = value;
				OnPropertyChanged("IsLoading");
			}
		}

		private bool _isEmpty;
		public bool IsEmpty
		{
			get
			{
				// The flag shows only while there are no rows. The two error flags below follow
				// the same rule.
				return ((_isEmpty) && (!SearchResults.Any()));
			}
			set
			{
				_isEmpty = value;
				OnPropertyChanged("IsEmpty");
			}
		}
		private bool _isConnectionError;
		public bool IsConnectionError
		{

			get
			{
				return ((_isConnectionError) && (!SearchResults.Any()));
			}
			set
			{
				_isConnectionError = value;
				OnPropertyChanged("IsConnectionError");
			}
		}
		private bool _isTimeoutError;
		public bool IsTimeoutError
		{
			get
			{
				return ((_isTimeoutError) && (!SearchResults.Any()));
			}
			set
			{
				_isTimeoutError = value;
				OnPropertyChanged("IsTimeoutError");
			}
		}

		private SearchActionContext _actionSelection;
		// warning: The getters can't just return the value of _actionSelection, because the XAML TwoWay
		// binding expects to be able to unselect a radio button to assign false.
		public bool IsDoubleClickAttach
		{
			get { return _actionSelection == SearchActionContext.Attach; }
			set
			{
				// Assigning false leaves the selection alone. Either setter raises both names so
				// the other radio button refreshes too.
				if (value)
				{
					_actionSelection = SearchActionContext.Attach;
				}
				OnPropertyChanged("IsDoubleClickAttach");
				OnPropertyChanged("IsDoubleClickLink");
			}
		}
		public bool IsDoubleClickLink
		{
			get { return _actionSelection == SearchActionContext.Link; }
			set
			{

				if (value)
				{
					_actionSelection = SearchActionContext.Link;
				}
				OnPropertyChanged("IsDoubleClickAttach");
				OnPropertyChanged("IsDoubleClickLink");

			}
		}
		public bool IsSendLinkAvailable
		{
			get
			{
				// SelectedSite and its Type must be non-null. Any type starting with "Dropbox"
				// makes link sending unavailable.
				return !SelectedSite.Type.StartsWith("Dropbox");
			}
		}

		public bool IsDoubleClickActionSelectable
		{
			// True only for Attach and Link, the same as IsLinkerOrAttacher. The aliases taskpane
			// and UploadItem equal Open and DiscoverLocation, so they count as not selectable.
			get { return _actionSelection != SearchActionContext.Open && _actionSelection != SearchActionContext.DiscoverLocation; }
		}

		public bool IsOpener
		{
			get { return _actionSelection == SearchActionContext.Open; }
		}
		public bool IsLocationSearcher
		{
			get { return _actionSelection == SearchActionContext.DiscoverLocation; }
		}
		public bool IsLinkerOrAttacher
		{
			get
			{
				return ((_actionSelection == SearchActionContext.Link) || (_actionSelection == SearchActionContext.Attach));
			}
		}

		/// <summary>
		/// The aliases land in the Open and DiscoverLocation cases because they share those values.
		/// Link uses the send-link-by-mail label as its title.
		/// </summary>
		public string DialogTitle
		{
			get
			{
				string result = string.Empty;
				switch (_actionSelection)
				{
					case SearchActionContext.Attach:
						result = Res.Strings.Title_Attach;
						break;
					case SearchActionContext.Link:
						result = Res.Strings.Label_SendLinkByMail;
						break;
					case SearchActionContext.DiscoverLocation:
						result = Res.Strings.Title_SearchForLocations;
						break;
					case SearchActionContext.Open:
					default:
						result = Res.Strings.Title_Search;
						break;
				}
				return result;
			}
		}

		/// <summary>
		/// The search location URL is the one to preselect among the sites; currentLocation, when it
		/// is not one of them, is put first.
		/// </summary>
		public SearchViewModel(SearchActionContext actionSelection, string searchLocationUrl, List<LiteSite> listOfSites, LiteSite currentLocation)
		{
			_actionSelection = actionSelection;
			SearchLocationUrl = searchLocationUrl;
			// SearchResults and SearchLocationUrl must be set before SetupSelectableSites, because
			// assigning SelectedSite there clears SearchResults and matches sites against
			// SearchLocationUrl.
			SearchResults = new ObservableCollection<SearchResultViewModel>();
			SetupSelectableSites(listOfSites, currentLocation);
			SetupFileTypeIcons();
			// Only these three messages reach MessageHandler. The registration lasts until Dispose
			// deregisters the UISearch target.
			GalsarelMessenger.ViewMessenger.Register(GalsarelMessenger.ViewTarget.UISearch, MessageHandler,
				GalsarelMessenger.ViewMessage.AddSearchResultReady, GalsarelMessenger.ViewMessage.SortSearchResults, GalsarelMessenger.ViewMessage.AddSearchResultsContinue);
		}

		/// <summary>
		/// Filled by SetupSelectableSites; the setter raises no change.
		/// </summary>
		public ObservableCollection<LiteSite> SelectableSites { get; set; }
		private LiteSite _selectedSite;
		public LiteSite SelectedSite
		{
			get { return _selectedSite; }
			set
			{
				// Changing the site resets results. If the new site can't send links while Link is
				// chosen, the choice falls back to Attach.
				_selectedSite = value;
				ResetSearchResults();
				if ((!IsSendLinkAvailable) && (IsDoubleClickLink))
				{
					IsDoubleClickAttach = true;
				}
				OnPropertyChanged("SelectedSite");
				OnPropertyChanged("IsSendLinkAvailable");
				OnPropertyChanged("IsAtLeastOneSearchResult");
			}
		}

		private void ResetSearchResults()
		{
			// Clearing the job id makes MessageHandler drop later replies for the abandoned
			// search, since a new id comes from a GUID and is never empty.
			_currentSearchJobId = string.Empty;
			SearchResults.Clear();
			IsLoading = false;
			IsEmpty = false;
			IsConnectionError = false;
			IsTimeoutError = false;
			OnPropertyChanged("IsAtLeastOneSearchResult");
		}


		private bool _isDisposed;
		/// <summary>
		/// The finalizer runs Dispose, so the messenger registration is removed even when Dispose
		/// is never called. _isDisposed limits it to one deregistration.
		/// </summary>
		~SearchViewModel()
		{
			Dispose();
		}
		public void Dispose()
		{
			if (!_isDisposed)
			{
				_isDisposed = true;
				GalsarelMessenger.ViewMessenger.Deregister(GalsarelMessenger.ViewTarget.UISearch);
			}
		}

		private void SetupSelectableSites(List<LiteSite> listOfSites, LiteSite currentLocation)
		{
			// Sites are listed by DisplayName. With trailing '/' ignored, "/sites/b/" matches
			// "/sites/b", so currentLocation is prepended only when no listed site has its URL.
			// There must be at least one site or a non-null currentLocation, or First below throws
			// on the empty list.
			IOrderedEnumerable<LiteSite> sorted = listOfSites.OrderBy(key => key.DisplayName);
			// The site we're searching from may not be the user's managed site.
			if ((null == currentLocation) || (listOfSites.Any(x => x.LocationUrl.TrimEnd('/') == currentLocation.LocationUrl.TrimEnd('/'))))
			{
				SelectableSites = new ObservableCollection<LiteSite>(sorted);
			}
			else
			{
				SelectableSites = new ObservableCollection<LiteSite>();
				SelectableSites.Add(currentLocation);
				foreach (LiteSite site in sorted) { SelectableSites.Add(site); }
			}
			// Prefers the site whose URL equals SearchLocationUrl, ignoring trailing '/'.
			// Otherwise it takes the first entry, which is currentLocation when it was prepended.
			// The assignment runs the SelectedSite setter's reset.
			SelectedSite = SelectableSites.FirstOrDefault(x => x.LocationUrl.TrimEnd('/') == SearchLocationUrl.TrimEnd('/')) ?? SelectableSites.First();
		}

		/// <summary>
		/// Registers the thirteen keys that SearchResultViewModel's GetIconKey can return. Each key
		/// points at a PNG under the working folder's resources/images/file_types directory.
		/// </summary>
		private void SetupFileTypeIcons()
		{
			string rootPath = IO.Path.Combine(AppSettings.WorkingFolder, "resources", "images", "file_types");

			SetupFileTypeIcon("FileTypeIcon-Folder", rootPath, "file-folder-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Default", rootPath, "file-default-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Code", rootPath, "file-code-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Email", rootPath, "file-email-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Excel", rootPath, "file-excel-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Image", rootPath, "file-image-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Music", rootPath, "file-music-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Pdf", rootPath, "file-pdf-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Powerpoint", rootPath, "file-powerpoint-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Textdoc", rootPath, "file-textdoc-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Video", rootPath, "file-video-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Word", rootPath, "file-word-xxhdpi.png");
			SetupFileTypeIcon("FileTypeIcon-Zip", rootPath, "file-zip-xxhdpi.png");
		}
		private void SetupFileTypeIcon(string fileTypeKey, string fileTypesPath, string filetypeImageFilename)
		{
			// IconManager is a shared instance, so a key added by an earlier view model is kept
			// rather than added again.
			if (!Resources.IconManager.Instance.Contains(fileTypeKey))
			{
				Resources.IconManager.Instance.Add(fileTypeKey, "file:///" + IO.Path.Combine(fileTypesPath, filetypeImageFilename));
			}
		}


		private void MessageHandler(object sender, GalsarelMessenger.ViewMessageEventArgs e)
		{
			// Hermes -> UI
			switch (e.Message)
			{
				// ViewMessage is from Hermes, Data is the result.
				case GalsarelMessenger.ViewMessage.AddSearchResultReady:
					// Data must be a NewSearchResultArgs. Replies from any other job, including
					// ones after a reset, fall through with no change.
					if (_currentSearchJobId == (e.Data as NewSearchResultArgs).SearchJobId)
					{
						// Null result, connection error and timeout are checked in that order.
						// Each ends the job by clearing its id, so nothing more is accepted for
						// it.
						if ((e.Data as NewSearchResultArgs).IsNullResult)
						{
							_currentSearchJobId = string.Empty;
							Application.Current.Dispatcher.Invoke(() =>
							{
								IsLoading = false;
								IsEmpty = true;
							});
						}
						else if ((e.Data as NewSearchResultArgs).IsConnectionError)
						{
							_currentSearchJobId = string.Empty;
							Application.Current.Dispatcher.Invoke(() =>
							{
								IsLoading = false;
								IsConnectionError = true;
							});
						}
						else if ((e.Data as NewSearchResultArgs).IsTimeoutError)
						{
							_currentSearchJobId = string.Empty;
							Application.Current.Dispatcher.Invoke(() =>
							{
								IsLoading = false;
								IsTimeoutError = true;
							});
						}
						else
						{
							// An ordinary row keeps the job open for more rows and pages, and the
							// first row stops the loading state. The collection is changed on the
							// application dispatcher.
							Application.Current.Dispatcher.Invoke(() =>
							{
								IsLoading = false;
								SearchResults.Add(new SearchResultViewModel((e.Data as NewSearchResultArgs)));
							});
						}
					}
					break;
				case GalsarelMessenger.ViewMessage.SortSearchResults:
					// Data that is not a string becomes null, which SortSearchResults ignores.
					SortSearchResults(e.Data as string);
					break;
				case GalsarelMessenger.ViewMessage.AddSearchResultsContinue:
					// Requests the next page of the current job with the stored site, location and
					// text.
					TriggerStartSearch(true);
					break;
				default:
					break;
			}
			// The result buttons will be hidden if IsAtLeastOneSearchResult is false.
			OnPropertyChanged("IsAtLeastOneSearchResult");
		}

		/// <summary>
		/// A new search takes a fresh job id, snapshots site, location and text, starts at page 0
		/// and clears the rows. A continuation only increments the page, for example 0, then 1,
		/// then 2, and keeps existing rows.
		/// </summary>
		private void TriggerStartSearch(bool isContinuation = false)
		{
			IsLoading = true;
			IsEmpty = false;
			IsConnectionError = false;
			IsTimeoutError = false;
			SearchCommandArgs args = new SearchCommandArgs();

			if (!isContinuation)
			{
				_currentSearchJobId = Guid.NewGuid().ToString("N");
				_currentSiteUrl = SelectedSite.ServiceUrl;
				_currentLocationUrl = SelectedSite.LocationUrl;
				_currentSearchValue = SearchText;
				_currentPageNumber = 0;
				SearchResults.Clear();
			}
			else
			{
				_currentPageNumber++;
			}
			args.SearchJobId = _currentSearchJobId;
			args.SiteUrl = _currentSiteUrl;
			args.LocationUrl = _currentLocationUrl;
			args.SearchValue = _currentSearchValue;
			args.PageNumber = _currentPageNumber;
			// Only DiscoverLocation, or its alias UploadItem, marks the request as a location
			// search.
			args.IsLocationSearch = (_actionSelection == SearchActionContext.DiscoverLocation);

			// The target comes from the selected site's Type at call time. A type starting with
			// "Dropbox" goes to HermesDropbox; anything else goes to Hermes.
			GalsarelMessenger.ViewTarget target = GalsarelMessenger.ViewTarget.Hermes;
			if (SelectedSite.Type.StartsWith("Dropbox"))
			{
				target = GalsarelMessenger.ViewTarget.HermesDropbox;
			}
			GalsarelMessenger.ViewMessenger.Broadcast(GalsarelMessenger.ViewMessage.AddSearchResults, args, target);

		}

		public ICommand SearchCommand
		{
			get
			{
				// A new command object is created on each read, and its parameter is ignored.
				return new SimpleCommand((e) =>
				{
					TriggerStartSearch(false);
				});
			}
		}
		public ICommand ResetCommand
		{
			get
			{
				return new SimpleCommand((e) =>
				{
					// The SearchText setter resets the results once more.
					ResetSearchResults();
					SearchText = string.Empty;
				});
			}
		}


		#region Implementation Details
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string propName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}


		/// <summary>
		/// Job id of the search whose replies are accepted, or empty when none is. The next four
		/// fields hold that search's parameters for continuation requests.
		/// </summary>
		private string _currentSearchJobId;
		private int _currentPageNumber;
		private string _currentSiteUrl;
		private string _currentLocationUrl;
		private string _currentSearchValue;


		#region Sorting
		private string _lastSortedColumn;
		private SortOrder _lastSortedColumnOrder;
		/// <summary>
		/// Builds a composite key joined by "|||". For "Type", a file "b.txt" in "Docs" gives
		/// ".txt|||b.txt|||Docs", so ties on extension sort by name, then folder. Null parts
		/// concatenate as empty. An unknown column gives every row an empty key, which leaves the
		/// order unchanged because OrderBy is stable.
		/// </summary>
		private string GetSortString(SearchResultViewModel vm, string columnName)
		{
			string result = string.Empty;
			switch (columnName)
			{
				case "Type":
					result = IO.Path.GetExtension(vm.Filename) + "|||" + vm.Filename + "|||" + vm.DisplayPath;
					break;
				case "Name":
					result = vm.Filename + "|||" + vm.DisplayPath;
					break;
				case "Location":
					result = vm.DisplayPath;
					break;
				default:
					break;
			}
			return result;
		}

		private void SortSearchResults(string columnName)
		{
			if (columnName != null)
			{
				bool columnIsTheSame = (columnName == _lastSortedColumn);
				bool columnIsNotAlreadyAscending = (_lastSortedColumnOrder != SortOrder.Ascending);

				// Sorts descending only when the same column was last sorted ascending. Clicking
				// "Name" three times gives ascending, descending, ascending, and switching to
				// "Type" starts ascending. Before any sort the column is null, so the first sort
				// ascends.
				bool newOrderAscending = !(columnIsTheSame && !columnIsNotAlreadyAscending);

				// "Filename" and "DisplayPath" are stored separately, but "Name" and "Location" are sorted by "DisplayPath" when "Filename" is the same.
				IOrderedEnumerable<SearchResultViewModel> sorted = newOrderAscending
					? SearchResults.OrderBy(key => GetSortString(key, columnName))
					: SearchResults.OrderByDescending(key => GetSortString(key, columnName));

				if (sorted != null)
				{
					// The sort is lazy over SearchResults, so it is copied to a list before Clear.
					// Clearing first would leave nothing to add back.
					List<SearchResultViewModel> sortedList = sorted.ToList();
					SearchResults.Clear();
					foreach (SearchResultViewModel item in sortedList)
					{
						SearchResults.Add(item);
					}
					_lastSortedColumn = columnName;
					_lastSortedColumnOrder = (newOrderAscending) ? SortOrder.Ascending : SortOrder.Descending;
				}
			}
		}
		#endregion

		#endregion

	}
}
