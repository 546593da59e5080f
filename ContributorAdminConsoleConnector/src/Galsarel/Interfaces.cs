namespace Galsarel.Abstractions.Interfaces
{
    public enum WebProtocol
    {
        HTTP,
        HTTPS
    }

    public enum AdminSitePushType
    {
        EveryTime
    }

    public enum AdminFavoritePushType
    {
        EveryTime
    }

    public enum AdminFavoriteFolderType
    {
        Favorite,
        NavigationFolder,
        ContributorCached,
        ContributorUploader
    }

    /// <summary>
    /// A SharePoint site as the client addresses it: its server, site collection and the web service root.
    /// </summary>
    public interface IClientItem
    {
        string Url { get; set; }
        string ServerUrl { get; }
        string SiteCollectionUrl { get; }
        string ServiceUrl { get; set; }
        string DisplayName { get; set; }
    }

    /// <summary>
    /// A row of the admin list "Galsarel Sites".
    /// </summary>
    public interface IAdminSitePushListItem
    {
        string SiteUrl { get; set; }
    }

    /// <summary>
    /// A row of the admin list "Galsarel Favorites &amp; Folders".
    /// </summary>
    public interface IAdminFavoritePushListItem
    {
        string SiteUrl { get; set; }
        string RelativeUrl { get; set; }
        AdminFavoriteFolderType FolderType { get; set; }
    }

    public interface IAdminSiteAccessListItem
    {
    }
}
