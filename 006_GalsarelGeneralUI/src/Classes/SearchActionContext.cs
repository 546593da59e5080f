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
		DiscoverLocation = 3
	}
}
