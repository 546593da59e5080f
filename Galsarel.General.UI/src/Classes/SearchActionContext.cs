namespace Galsarel.General.UI.Classes
{
	/// <summary>
	/// Open is 0, so a view model whose selection is never set behaves as an opener.
	/// </summary>
	public enum SearchActionContext
	{
		Open = 0,
		Attach = 1,
		Link = 2,
		DiscoverLocation = 3,

		// Other names: the search pane opened from the ribbon opens documents; the one opened for a
		// location picker node discovers locations.
		taskpane = Open,
		UploadItem = DiscoverLocation,
	}
}
