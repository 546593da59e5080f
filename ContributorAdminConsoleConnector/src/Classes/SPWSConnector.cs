/*
 * Reads SharePoint 2007 web-service data through SOAP clients that send the process's default
 * credentials: a client item's site and web URLs, a site's lists with their IDs, and push lists
 * and a control-group check from an admin site. Admin lookups first locate the admin web through
 * GetWeb and find a list's ID by its title. They then map column display names to internal names
 * through a cache kept on the instance, filter rows with a membership query, and parse the
 * returned rows into items. Dispose releases the authentication provider created by the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Galsarel.Abstractions.Interfaces;
using ContributorAdminConsoleConnector.Abstractions;
using ContributorAdminConsoleConnector.Managers;
using ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint;
using ContributorAdminConsoleConnector.Classes;
using ContributorAdminConsoleConnector.Services.SharePoint2007.SPWebsSoapClient;
using ContributorAdminConsoleConnector.Services.SharePoint2007.SPListsSoapClient;
using ContributorAdminConsoleConnector.WebServices.SharePoint2007;
using Galsarel.OnlineCommon.Classes;

namespace ContributorAdminConsoleConnector.Classes     
{
    #region SPWSConnector

    /// <summary>
    /// Implements methods based on SharePoint 2007 web services to read sites, lists and admin push lists.
    /// </summary>
    class SPWSConnector
    {
        #region Members

        private IAuthenticationProvider _authenticationProvider;
        /// <summary>
        /// Cache from "list|display name|type" to the column's internal name. It is created on the
        /// first lookup and kept for the life of the connector, so later lookups for any column of
        /// an already fetched list need no SOAP call. It is never cleared, so column changes made
        /// on the server after the first fetch are not seen by this instance.
        /// </summary>
        private Hashtable propertyNameLookup;
        private static readonly Logger _logger = LogManager.GetLogger();

        #endregion

        #region Constructor, Dispose

        public SPWSConnector()
        {
            _authenticationProvider = new SharePointAuthenticationProvider();
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Releases the authentication provider the constructor created; call it once the connector
        /// is no longer needed.
        /// </summary>
        public void Dispose()
        {
            if( _authenticationProvider != null )            
                _authenticationProvider.Dispose();                            
        }
        
        /// <summary>
        /// Gets site and web info.
        /// </summary>
        /// <param name="clientItem"></param>        
        /// <param name="webUrl"></param>
        /// <param name="siteUrl"></param>
        /// <returns></returns>
        public bool GetWeb(IClientItem clientItem, out string webUrl, out string siteUrl)
        {
            // Both outputs start empty so callers always get a defined value. A SOAP failure in
            // GetSiteAndWeb is not caught and reaches the caller. The service at ServiceUrl
            // reports which site collection and web contain clientItem.Url. Success is judged only
            // by a non-empty web URL, so an empty site URL alone still returns true.
            webUrl = string.Empty;
            siteUrl = string.Empty;

            var client = new SPSiteDataSoapClient(clientItem.ServiceUrl);
            client.UseDefaultCredentials = true;
            client.GetSiteAndWeb(clientItem.Url, out siteUrl, out webUrl);
            return !string.IsNullOrEmpty(webUrl);
        }
        /// <summary>
        /// Collects a site's friendly name and a title-to-ID map of its lists. Each of the three
        /// stages (get web, get list collection, parse lists) is wrapped on its own. A failure is
        /// logged at Info and leaves the matching fields at their defaults instead of throwing, so
        /// the caller always gets a helper with at least Url set, trailing slash removed.
        /// </summary>
        public SiteListIdHelper GetSiteAndListIds(string url)
        {
            url = Galsarel.OnlineCommon.Classes.UrlHelper.RemoveEndingSlash( url );
            XmlNode xmlLists = null;
            XmlNode xmlSite = null;

            SiteListIdHelper returnVal = new SiteListIdHelper{Url = url};

            try
            {
                var spWSClient = new SPWebsSoapClient( url );
                spWSClient.UseDefaultCredentials = true;

                // The Webs service returns the web's element; its Title attribute is the friendly
                // name read below.
                xmlSite = spWSClient.GetWeb(url);
            }
            catch (Exception)
            {
                _logger.Info(string.Format("Failed to get Web for URL: {0}", url));
            }

            if (xmlSite != null)
            {
                try
                {
                    returnVal.SiteFriendlyName = xmlSite.Attributes["Title"].Value;
                    _logger.Info(string.Format("Site friendly name: '{0}' for Url '{1}'", returnVal.SiteFriendlyName , url));
                }
                catch (Exception)
                {
                    _logger.Info(string.Format("Failed to extract Friendly name for URL: {0}", url));
                }
            }

            try
            {
                var spWSClient = new SPListsSoapClient(url);
                spWSClient.UseDefaultCredentials = true;
                xmlLists = spWSClient.GetListCollection();
            }
            catch
            {
                _logger.Info(string.Format("Failed to get List Collection for URL: {0}", url));
            }

            try
            {
                // GetListCollection returns a "Lists" root whose "List" children each describe one
                // list; any other root or child name is ignored.
                if (xmlLists != null && string.Compare(xmlLists.Name, "Lists", true, CultureInfo.InvariantCulture) == 0)
                {
                    foreach (XmlNode xmlList in xmlLists.ChildNodes)
                    {
                        if (string.Compare(xmlList.Name, "List", true, CultureInfo.InvariantCulture) == 0)
                        {
                            try
                            {
                                // SiteId is overwritten by every list parsed, so it ends up
                                // holding the WebId of the last list that had one, even if that
                                // list's pair then fails to be added.
                                returnVal.SiteId = xmlList.Attributes["WebId"].Value;

                                // A missing attribute or a failing Add (for example a title
                                // already in the map, if the lookup rejects duplicates) is caught
                                // below and logged, and only that list is skipped.
                                returnVal.ListIdLookup.Add(xmlList.Attributes["Title"].Value, xmlList.Attributes["ID"].Value);
                                _logger.Debug(string.Format("Retrieved List name/id pair: {0}-{1}' for Site '{2}'", xmlList.Attributes["Title"].Value, xmlList.Attributes["ID"].Value, returnVal.SiteFriendlyName ));
                            }
                            catch
                            {
                                _logger.Info(string.Format("Failed to get name/id pair for Site: {0}", returnVal.SiteFriendlyName));
                            }
                        }
                    }
                }
            }
            catch
            {
                _logger.Info(string.Format("Failed while extracting listId's for URL: {0}", url));
            }

            return returnVal;
        }

        public void Resolve(IClientItem clientItem, bool skipFragmentCheck)
        {
            string site;
            string web;
            var spSiteClient = new SPSiteDataSoapClient(clientItem.ServerUrl);
            spSiteClient.UseDefaultCredentials = true;
            spSiteClient.GetSiteAndWeb(clientItem.SiteCollectionUrl, out site, out web);

            if (!string.IsNullOrEmpty(site) && !string.IsNullOrEmpty(web))
            {
                clientItem.DisplayName = web.Replace(site, "").TrimStart('/');
                clientItem.ServiceUrl = site;
            }
        }

        /// <summary>
        /// Passes url to the service at ServerUrl, which splits it into the IDs of its web, bucket,
        /// list and item; exceptions are not caught.
        /// </summary>
        public void GetUrlSegments(IClientItem clientItem, string url, out string strWebID, out string strBucketID,
            out string strListID, out string strItemID )
        {
            var spSiteClient = new SPSiteDataSoapClient(clientItem.ServerUrl);
            spSiteClient.UseDefaultCredentials = true;
            spSiteClient.GetURLSegments( url, out strWebID, out strBucketID, out strListID, out strItemID );
        }
        /// <summary>
        /// Returns a Lists client bound to the admin item's web URL, or null when GetWeb reports no
        /// web. PreAuthenticate sends credentials with the first request rather than waiting for a
        /// challenge.
        /// </summary>
        private SPListsSoapClient InitializeAdminSiteListsWebService(IClientItem adminClientItem)
        {
            SPListsSoapClient client = null;
            string webUrl;
            string siteUrl;
            
            if (GetWeb(adminClientItem, out  webUrl, out siteUrl ))
            {
                client = new SPListsSoapClient( webUrl );
                client.UseDefaultCredentials = true;
                client.PreAuthenticate = true;
            }
            return client;
        }
        
        /// <summary>
        /// Returns the ID of the admin web's list whose Title equals listName exactly
        /// (case-sensitive). It returns an empty string when there is no client or no title
        /// matches.
        /// </summary>
        private string GetAdminSiteListId(IClientItem adminClientItem, string listName)
        {
            string returnVal = string.Empty;
            SPListsSoapClient client = InitializeAdminSiteListsWebService(adminClientItem);

            if (null != client)
            {
                /////////////////////////////////////////////////////////////////
                // List Settings for each Admin List is found in this XML node //
                /////////////////////////////////////////////////////////////////
                XmlNode listsXml = client.GetListCollection();

                XmlNodeList nodeList = listsXml.ChildNodes;
                foreach (XmlNode node in nodeList)
                {
                    // The reader's first Read lands on the List element itself, so the indexer
                    // returns that element's attributes; on other node kinds the indexer yields
                    // null, which never equals a non-null listName. break ends only this while
                    // loop, so the foreach keeps going and a later list with the same title
                    // replaces the ID: the last match wins.
                    XmlNodeReader x = new XmlNodeReader(node);

                    while (x.Read())
                    {
                        string strListId = x["ID"];
                        string strListName = x["Title"];
                        if (strListName == listName)
                        {
                            returnVal = strListId;
                            break;
                        }
                    }
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Builds a CAML Query element whose Where clause is ((field in the current user's groups)
        /// OR (field = current user ID)) OR (field is empty). A row therefore matches when it names
        /// the user directly, names a group the user belongs to, or names no one at all. For
        /// example, a row with the field left blank is returned to every user.
        /// </summary>
        private XmlElement GetMembershipQueryForField(string internalFieldName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement oQuery = xmlDoc.CreateElement("Query");
            StringBuilder stbInnerXml = new StringBuilder();

            stbInnerXml.Append("<Where>");
            stbInnerXml.Append("<Or>");
            stbInnerXml.Append("<Or>");

            stbInnerXml.Append("<Membership Type=\"CurrentUserGroups\">");
            stbInnerXml.AppendFormat("<FieldRef Name=\"{0}\" />", internalFieldName);
            stbInnerXml.Append("</Membership>");

            stbInnerXml.Append("<Eq>");
            stbInnerXml.AppendFormat("<FieldRef Name=\"{0}\" />", internalFieldName);
            stbInnerXml.Append("<Value Type=\"Integer\">");
            stbInnerXml.Append("<UserID/>");
            stbInnerXml.Append("</Value>");
            stbInnerXml.Append("</Eq>");

            stbInnerXml.Append("</Or>");

            // LookupId="True" makes the empty test look at the stored user or group ID rather than
            // the display text.
            stbInnerXml.Append("<IsNull>");
            stbInnerXml.AppendFormat("<FieldRef Name=\"{0}\" LookupId=\"True\" />", internalFieldName);
            stbInnerXml.Append("</IsNull>");

            stbInnerXml.Append("</Or></Where>");

            oQuery.InnerXml = stbInnerXml.ToString();
            return oQuery;
        }

        /// <summary>
        /// Maps a column's display name and type to its internal name for one admin list, returning
        /// "" when none matches. On a cache miss it fetches the whole list schema once and caches
        /// every field of that list, so later lookups for other columns of the same list are
        /// answered from memory. A key the schema doesn't contain is never cached, so each later
        /// probe for it fetches the schema again.
        /// </summary>
        private string LookupInternalNameForProperty(IClientItem adminClientItem, string listName, string propertyDisplayName, string type)
        {
            // Performance optimization.
            string returnVal = "";

            ///////////////////////////
            // Look up in the cache. //
            ///////////////////////////
            if (null == propertyNameLookup)
                propertyNameLookup = new Hashtable();
            // Cache key is list, display name and field type joined by '|'. For example, "Galsarel
            // Sites|Site URL|Text". Callers probe several types for one display name, so each type
            // gets its own entry.
            string keyString = listName + "|" + propertyDisplayName + "|" + type;

            if (!propertyNameLookup.Contains(keyString))
            {
                // Fetches the list schema; its Fields child holds one Field element per column,
                // with DisplayName, Name and Type attributes.
                SPListsSoapClient client = InitializeAdminSiteListsWebService(adminClientItem);
                XmlNode listXml = client.GetList(listName);

                foreach( XmlNode node in listXml.ChildNodes) 
                {
                    if (node.Name == "Fields")
                    {
                        foreach (XmlNode tmpNode in node.ChildNodes)
                        {
                            if (tmpNode.Name == "Field")
                            {
                                XmlNodeReader x = new XmlNodeReader(tmpNode);

                                while (x.Read())
                                {
                                    try
                                    {
                                        string strDisplayName = x["DisplayName"];
                                        string strName = x["Name"];
                                        string strType = x["Type"];

                                        // Multi-user columns are stored under "User" so a probe
                                        // for type "User" also matches them. For example,
                                        // Applicability with Type "UserMulti" and Name "Applic0"
                                        // is cached as "<list>|Applicability|User" → "Applic0".
                                        if (strType == "UserMulti")
                                        {
                                            strType = "User";
                                        }

                                        string fieldKeyString = listName + "|" + strDisplayName + "|" + strType;

                                        // The first field seen for a given display name and type
                                        // wins; later duplicates are ignored rather than making
                                        // Add throw.
                                        if (!propertyNameLookup.Contains(fieldKeyString))
                                            propertyNameLookup.Add(fieldKeyString, strName);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /////////////////////
            // Cache Hit       //
            /////////////////////

            if (propertyNameLookup.Contains(keyString))
            {
                returnVal = propertyNameLookup[keyString].ToString();
            }

            return returnVal;
        }

        /// <summary>
        /// Turns the GetListItems result for the sites list into push items. Field names are
        /// resolved first. For the applicability column the type is probed in order LookupMulti,
        /// Lookup, MultiChoice, Choice, taking the first that yields an internal name. If none
        /// resolves, rows are not filtered on applicability.
        /// </summary>
        private List<IAdminSitePushListItem> RetrieveAdminSitePropertyValuesForSitePushList(XmlNode node,
            IClientItem adminClientItem)
        {
            List<IAdminSitePushListItem> returnVal = new List<IAdminSitePushListItem>();
            XmlNodeList nodeList = node.ChildNodes;

            string listName = "Galsarel Sites";
            string applicabilityField = "Push to Application";
            string internalGroupName = "Contributor"; // Only pull down "Galsarel Sites" assigned to Contributor.
            string siteUrlField = LookupInternalNameForProperty(adminClientItem, listName, "Site URL", "Text");
            string siteTypeField = LookupInternalNameForProperty(adminClientItem, listName, "Site Options", "MultiChoice");
            string siteApplicabilityField = LookupInternalNameForProperty(adminClientItem, listName, applicabilityField, "LookupMulti");

            if (string.IsNullOrEmpty(siteApplicabilityField))
            {
                siteApplicabilityField = LookupInternalNameForProperty(adminClientItem, listName, applicabilityField, "Lookup");
            }

            if (string.IsNullOrEmpty(siteApplicabilityField))
            {
                siteApplicabilityField = LookupInternalNameForProperty(adminClientItem, listName, applicabilityField, "MultiChoice");
            }
            
            if (string.IsNullOrEmpty(siteApplicabilityField))
            {
                siteApplicabilityField = LookupInternalNameForProperty(adminClientItem, listName, applicabilityField, "Choice");
            }
            
            foreach (XmlNode node1 in nodeList)
            {
                // Items sit under rs:data as z:row elements, with each column as an attribute
                // named "ows_" plus the column's internal name.
                if (node1.Name == "rs:data")
                {
                    XmlNodeList tmpnodeList1 = node1.ChildNodes;

                    foreach (XmlNode node2 in tmpnodeList1)
                    {
                        if (node2.Name == "z:row")
                        {
                            try
                            {
                                XmlNodeReader x = new XmlNodeReader(node2);

                                while (x.Read())
                                {
                                    // The test is a case-sensitive substring match on the raw
                                    // attribute text, so a value such as "3;#Contributor", or one
                                    // holding several choices, passes as long as it contains
                                    // "Contributor". A row without the applicability attribute
                                    // gives null, throws on Contains, and is skipped with the
                                    // warning below.
                                    if (!string.IsNullOrEmpty(siteApplicabilityField))
                                    {
                                        string strApplicabilityString = x["ows_" + siteApplicabilityField];
                                        if (!strApplicabilityString.Contains(internalGroupName))
                                            continue;
                                    }

                                    string strId = x["ows_ID"];

                                    // Peel off any leading spaces, leading backslashes or leading forward slashes.
                                    string moduleUrl = x["ows_" + siteUrlField];
                                    moduleUrl = moduleUrl.TrimStart(" /\\".ToCharArray());
                                    if (!moduleUrl.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) &&
                                        !moduleUrl.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        moduleUrl = "http://" + moduleUrl;
                                    }

                                    
                                    // Every site item gets AddNavigation false and push type
                                    // EveryTime; nothing read from the row changes these.
                                    bool addNavigation = false;
                                    var item = new AdminSitePushListItem
                                    {
                                        SiteUrl = moduleUrl,
                                        Id = strId,
                                        AddNavigation = addNavigation,
                                        PushType = AdminSitePushType.EveryTime
                                    };
                                    returnVal.Add( item );
                                }
                            }
                            catch (System.Exception)
                            {
                                _logger.Warn("Error retrieving Admin Site properties for an item in the site push list. Unable to resolve site properties from the service XML.");
                            }
                        }
                    }
                }
            }

            // Logged only when at least one site was found.
            if (returnVal.Count > 0)
            {
                _logger.Info(string.Format("Successfully retrieved {0} site(s) to potentially push from the admin server.", returnVal.Count));
            }
            return returnVal;
        }

        /// <summary>
        /// Walks the rows the same way as the sites version, this time for the favorites list. Only
        /// a row that has a relative path and whose folder type maps to ContributorCached or
        /// ContributorUploader becomes an item. Any exception while reading a row drops that row
        /// with a warning.
        /// </summary>
        private List<IAdminFavoritePushListItem> RetrieveAdminSitePropertyValuesForFavoritePushList(XmlNode node, IClientItem adminClientItem)
        {
            List<IAdminFavoritePushListItem> returnVal = new List<IAdminFavoritePushListItem>();
            string listName = "Galsarel Favorites & Folders";

            string favoriteSiteRefField = LookupInternalNameForProperty(adminClientItem, listName, "Favorite Site Reference", "Lookup");
            string favoriteRelativePathField = LookupInternalNameForProperty(adminClientItem, listName, "Favorite Relative Path", "Text");
            string favoriteFolderTypeField = LookupInternalNameForProperty(adminClientItem, listName, "Folder Options", "Choice");
            // Fall back to the older field name
            if (string.IsNullOrEmpty(favoriteFolderTypeField))
                favoriteFolderTypeField = LookupInternalNameForProperty(adminClientItem, listName, "Folder Type", "Choice");
            
            XmlNodeList nodeList = node.ChildNodes;

            foreach (XmlNode node1 in nodeList)
            {
                if (node1.Name == "rs:data")
                {
                    XmlNodeList tmpnodeList1 = node1.ChildNodes;

                    foreach (XmlNode node2 in tmpnodeList1)
                    {
                        if (node2.Name == "z:row")
                        {
                            try
                            {
                                XmlNodeReader x = new XmlNodeReader(node2);

                                while (x.Read())
                                {
                                    string strId = x["ows_ID"];

                                    // Peel off any leading spaces, leading backslashes or leading forward slashes.
                                    string moduleUrl = x["ows_" + favoriteSiteRefField].TrimStart(" /\\".ToCharArray());

                                    // "#" is a delimiter on Foundation List view to mark a favorite/folder subsite relation.
                                    int lastFieldDelim = moduleUrl.IndexOf("#");
                                    if (lastFieldDelim > -1 && lastFieldDelim < moduleUrl.Length - 1)
                                    {
                                        moduleUrl = moduleUrl.Substring(lastFieldDelim + 1);
                                    }
                                    if (!moduleUrl.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) &&
                                        !moduleUrl.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        moduleUrl = "http://" + moduleUrl;
                                    }

                                    string favoriteRelativePath = x["ows_" + favoriteRelativePathField];

                                    AdminFavoriteFolderType folderType = AdminFavoriteFolderType.Favorite;
                                    try
                                    {
                                        // Matched in order on the lowercased text, so "contributor
                                        // cached" is tested before the uploader variants. If the
                                        // column is absent, the null value throws, the error is
                                        // logged, and the type stays Favorite, which the filter
                                        // below excludes. Unrecognised text also leaves Favorite.
                                        var tmpString = x["ows_" + favoriteFolderTypeField].ToLower();
                                        if (tmpString.Contains("contributor cached"))
                                            folderType = AdminFavoriteFolderType.ContributorCached;
                                        else if (tmpString.Contains("contributor uploader") ||
                                            tmpString.Contains("contributor non-cached") ||
                                            tmpString.Contains("contributor online"))
                                            folderType = AdminFavoriteFolderType.ContributorUploader;
                                        else if(tmpString.Contains("email manager folder") )
                                            folderType = AdminFavoriteFolderType.NavigationFolder;
                                        else if(tmpString.Contains("email manager favorite") )   
                                            folderType = AdminFavoriteFolderType.Favorite;
                                    }
                                    catch (Exception ex)
                                    {
                                        _logger.Error(ex, "Failed to read folder type");
                                    }
                                    
                                    if (!string.IsNullOrEmpty(moduleUrl) && !string.IsNullOrEmpty(favoriteRelativePath))
                                    {
                                        // Only return Contributor cached and uploader favorites.
                                        if (folderType == AdminFavoriteFolderType.ContributorCached ||
                                            folderType == AdminFavoriteFolderType.ContributorUploader)
                                        {
                                            var item = new AdminFavoritePushListItem
                                            {
                                                SiteUrl = moduleUrl,
                                                RelativeUrl = favoriteRelativePath,
                                                Id = strId,
                                                FolderType = folderType,
                                                PushType = AdminFavoritePushType.EveryTime
                                            };
                                            returnVal.Add( item );
                                        }
                                    }
                                }
                            }
                            catch (System.Exception)
                            {
                                _logger.Warn("Error retrieving Admin Site properties for an item in the favorite push list. Unable to resolve site properties from the service XML.");
                            }
                        }
                    }
                }
            }

            if (returnVal.Count > 0)
            {
                _logger.Info(string.Format("Successfully retrieved {0} favorite(s) to potentially push from the admin server.", returnVal.Count));
            }

            return returnVal;
        }

        /// <summary>
        /// Returns the sites the current user should receive. It finds the sites list by title,
        /// filters rows with the membership query on that list's "Applicability" user column, and
        /// hands the response to the site parser. An empty list comes back when the list is not
        /// found. Lists.GetListItems accepts the list's GUID in place of its title.
        /// </summary>
        public List<IAdminSitePushListItem> GetAdminSitePushList(IClientItem adminClientItem)
        {
            List<IAdminSitePushListItem> returnVal = new List<IAdminSitePushListItem>();

            string siteListId = GetAdminSiteListId(adminClientItem,"Galsarel Sites");

            if (!String.IsNullOrEmpty(siteListId))
            {
                XmlDocument tmpDoc = new XmlDocument();
                XmlElement oQuery = GetMembershipQueryForField(LookupInternalNameForProperty(adminClientItem, "Galsarel Sites", "Applicability", "User"));
                XmlElement oViewFields = tmpDoc.CreateElement("ViewFields");
                XmlElement oQueryOptions = tmpDoc.CreateElement("QueryOptions");

                oViewFields.InnerXml = "";

                SPListsSoapClient client = InitializeAdminSiteListsWebService(adminClientItem);
                XmlNode NodeXml = client.GetListItems(siteListId, string.Empty, oQuery, oViewFields, null,
                    oQueryOptions, null);

                returnVal = RetrieveAdminSitePropertyValuesForSitePushList(NodeXml, adminClientItem);
            }
            return returnVal;
        }

        /// <summary>
        /// Runs the same sequence as GetAdminSitePushList against the favorites list, filtering on
        /// that list's own "Applicability" column and parsing with the favorites parser.
        /// </summary>
        public List<IAdminFavoritePushListItem> GetAdminFavoritePushList(IClientItem adminClientItem)
        {
            List<IAdminFavoritePushListItem> returnVal = new List<IAdminFavoritePushListItem>();

            string favoritesListId = GetAdminSiteListId(adminClientItem,"Galsarel Favorites & Folders");

            if (!String.IsNullOrEmpty(favoritesListId))
            {
                XmlDocument tmpDoc = new XmlDocument();
                XmlElement oQuery = GetMembershipQueryForField(LookupInternalNameForProperty(adminClientItem, "Galsarel Favorites & Folders", "Applicability", "User"));
                XmlElement oViewFields = tmpDoc.CreateElement("ViewFields");
                XmlElement oQueryOptions = tmpDoc.CreateElement("QueryOptions");

                oViewFields.InnerXml = "";

                SPListsSoapClient client = InitializeAdminSiteListsWebService(adminClientItem);
                XmlNode NodeXml = client.GetListItems(favoritesListId, string.Empty, oQuery, oViewFields, null,
                    oQueryOptions, null);

                returnVal = RetrieveAdminSitePropertyValuesForFavoritePushList(NodeXml, adminClientItem);
            }

            return returnVal;
        }

        /// <summary>
        /// Always returns a new empty list; no service call is made.
        /// </summary>
        public List<IAdminSiteAccessListItem> GetAdminSiteAccessList(IClientItem adminClientItem)
        {
            List<IAdminSiteAccessListItem> returnVal = new List<IAdminSiteAccessListItem>();

            return returnVal;
        }

        /// <summary>
        /// Returns true when the control-group list returns at least one row under the membership
        /// filter on its "Group or User" column. Because that filter also matches rows whose column
        /// is empty, a single such row makes every user controlled. Returns false when the list
        /// isn't found or no row comes back.
        /// </summary>
        public bool IsCurrentUserConfigServerControlled(IClientItem adminClientItem)
        {
            bool isControlled = false;

            string configServerListId = GetAdminSiteListId(adminClientItem, "Galsarel Control Group");

            if (!String.IsNullOrEmpty(configServerListId))
            {
                XmlDocument tmpDoc = new XmlDocument();
                XmlElement oQuery = GetMembershipQueryForField(LookupInternalNameForProperty(adminClientItem, "Galsarel Control Group", "Group or User", "User"));
                XmlElement oViewFields = tmpDoc.CreateElement("ViewFields");
                XmlElement oQueryOptions = tmpDoc.CreateElement("QueryOptions");

                oViewFields.InnerXml = "";

                SPListsSoapClient client = InitializeAdminSiteListsWebService(adminClientItem);
                XmlNode NodeXml = client.GetListItems(configServerListId, string.Empty, oQuery, oViewFields, null,
                    oQueryOptions, null);

                // Only presence matters: the first z:row under rs:data sets the flag, and both
                // loops then stop.
                foreach (XmlNode node in NodeXml.ChildNodes)
                {
                    if (node.Name == "rs:data")
                    {
                        foreach (XmlNode tmpNode in node.ChildNodes)
                        {
                            if (tmpNode.Name == "z:row")
                            {
                                isControlled = true;
                                break;
                            }
                        }
                        if (isControlled)
                            break;
                    }
                }
            }
            return isControlled;
        }

        #endregion
    }

    #endregion
}
