namespace Galsarel.Direct.Hermes
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
	using System.Text;
	using Galsarel.General;
    using System.Linq;
	using Newtonsoft.Json.Linq;
	using System.Text.RegularExpressions;

    /// <summary>
    /// HermesDirect
    /// </summary>
    public class HermesDirect
    {
        private static HermesDirect m_singleton = new HermesDirect();
        /// <summary>
        /// Shared by every database method to serialize access. It is assigned in the private
        /// constructor, which runs once when m_singleton is initialized.
        /// </summary>
        private static object _databaseLock;

        /// <summary>
        /// Initializes a new instance of the <see cref="HermesDirect" /> class.
        /// </summary>
        private HermesDirect()
        {
            _databaseLock = new object();
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>HermesDirect object</returns>
        public static HermesDirect Instance { get { return m_singleton; } }

        /// <summary>
        /// Gets the Remote url for account.
        /// </summary>
        /// <param name="accountId">The account unique identifier.</param>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>Remote Account Url if found.</returns>
        public string GetAccountUrl(int accountId, string dbPathOverride = null)
        {
            string accountUrl = string.Empty;
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            // The account's URL is the remote_url of its root item. The first row wins, and an
            // empty string is returned when none exists.
            string commandText = $"select StringValue from dynamicfieldinstance where fielddisplayname='remote_url' and fieldtargetid = (select rootitemid from account where pk={accountId})";
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    using (var command = new SQLiteCommand(commandText, conn))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                accountUrl = reader["StringValue"].ToString();
                                break;
                            }
                        }
                    }

                    conn.Close();
                }
            }

            return accountUrl;
        }

        /// <summary>
        /// Gets the id of the account's root item (the account row's rootitemid).
        /// </summary>
        /// <param name="accountId">The account unique identifier.</param>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>The root item's id; 0 when the account has none.</returns>
        public int GetAccountRootItemId(int accountId, string dbPathOverride = null)
        {
            int rootItemId = 0;
            string dbPath = string.IsNullOrEmpty(dbPathOverride) ? Galsarel.General.AppSettings.WorkingFolder : dbPathOverride;
            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    using (var command = new SQLiteCommand("select rootitemid from account where pk = @AccountId", conn))
                    {
                        command.Parameters.AddWithValue("AccountId", accountId);
                        object value = command.ExecuteScalar();
                        if (value != null && value != DBNull.Value)
                        {
                            rootItemId = Convert.ToInt32(value);
                        }
                    }

                    conn.Close();
                }
            }

            return rootItemId;
        }

        /// <summary>
        /// Gets the Remote url for item.
        /// </summary>
        /// <param name="itemId">The item unique identifier.</param>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>Remote Item Url if found.</returns>
        public string GetItemUrl(int itemId, string dbPathOverride = null)
        {
            string itemUrl = string.Empty;
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            // Only the first remote_url row is used. An empty string means the item has no remote
            // address.
            string commandText = $"select StringValue from dynamicfieldinstance where fielddisplayname='remote_url' and fieldtargetid = '{itemId}'";
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    using (var command = new SQLiteCommand(commandText, conn))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                itemUrl = reader["StringValue"].ToString();
                                break;
                            }
                        }
                    }

                    conn.Close();
                }
            }

            return itemUrl;
        }

        /// <summary>
        /// Gets the Remote url for stream locations.
        /// </summary>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>Remote Urls if found.</returns>
        public List<string> GetStreamLocationUrls(string dbPathOverride = null)
        {
            List<string> streamLocationUrls = new List<string>();
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            // The filter on dfi.FieldDisplayName discards rows the outer join left without a
            // match, so only locations that have a remote_url are returned. Default locations
            // (isdefaultlocation = 1) are excluded.
            string commandText = $"select dfi.StringValue SV from Location l left outer join DynamicFieldInstance dfi on l.itemid = dfi.FieldTargetId where l.isdefaultlocation=0 and dfi.FieldDisplayName = 'remote_url'";
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    using (var command = new SQLiteCommand(commandText, conn))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                try
                                {
                                    var streamLocationUrl = reader["SV"] as string;
                                    if (!string.IsNullOrEmpty(streamLocationUrl))
                                    {
                                        streamLocationUrls.Add(streamLocationUrl);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }

                    conn.Close();
                }
            }

            return streamLocationUrls;
        }

        /// <summary>
        /// Gets the admin pushed stream location urls.
        /// </summary>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>Stream location urls.</returns>
        public List<string> GetAdminPushedStreamLocationUrls(string dbPathOverride = null)
        {
            List<string> streamLocationUrls = new List<string>();
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            // An admin-assigned location is a CCSLocation item whose parent is a CCSSite item. The
            // site supplies the 'url' value and the location supplies 'RelativeUrl'. Rows lacking
            // either value are skipped below.
            string commandText = $"select ccsSiteVals.StringValue SiteUrl , ccsItemVals.StringValue LocRelPath from dynamicitem ccsItem left outer join dynamicitem ccsSite on ccsSite.ItemType = 'CCSSite' and ccsItem.ParentId = ccsSite.pk left outer join dynamicfieldinstance ccsSiteVals on ccsSite.pk = ccsSiteVals.FieldTargetId left outer join dynamicfieldinstance ccsItemVals on ccsItem.pk = ccsItemVals.FieldTargetId where ccsItem.ItemType = 'CCSLocation' and ccsSiteVals.FieldDisplayName = 'url' and ccsItemVals.FieldDisplayName = 'RelativeUrl'";
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    using (var command = new SQLiteCommand(commandText, conn))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                try
                                {
                                    var url = reader["SiteUrl"] as string;
                                    var path = reader["LocRelPath"] as string;
                                    if (!string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(path))
                                    {
                                        var scrubbedUrl = url.TrimEnd('/') + "/";
                                        var pathParts = path.Split("/".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                                        foreach (var pathPart in pathParts)
                                        {
                                            scrubbedUrl += pathPart.Replace(" ", "%20") + "/";
                                        }

										// The trailing slash is removed so these URLs compare the
										// same way as the remote_url values from
										// GetStreamLocationUrls.
										streamLocationUrls.Add(scrubbedUrl.TrimEnd('/'));
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }

                    conn.Close();
                }
            }

            return streamLocationUrls;
        }

        /// <summary>
        /// Determines whether the specified url is in the path of an existing stream location.
        /// </summary>
        /// <param name="url">The url</param>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>
        /// <c>true</c> if the specified url is in the path of an existing stream location; otherwise, <c>false</c>.
        /// </returns>
        public bool IsUrlInThePathOfAStreamLocation(string url, string dbPathOverride = null)
        {
            bool returnValue = false;
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            // LIKE with @Url || '%' is a prefix test. SQLite LIKE ignores ASCII case by default,
            // and any '%' or '_' inside the URL also acts as a wildcard. A null url becomes an
            // empty prefix, which matches every non-default location.
            string commandText = "select dfi.StringValue SV from Location l left outer join DynamicFieldInstance dfi on l.itemid = dfi.FieldTargetId where l.isdefaultlocation=0 and dfi.FieldDisplayName = 'remote_url' and dfi.StringValue like @Url || '%'";
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    using (var command = new SQLiteCommand(commandText, conn))
                    {
                        SQLiteParameter[] parameters = { new SQLiteParameter("Url", url ?? string.Empty) };
                        command.Parameters.AddRange(parameters);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                returnValue = true;
                                break;
                            }
                        }
                    }

                    conn.Close();
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether the specified item id is in the path of an existing or pending stream location.
        /// </summary>
        /// <param name="itemId">The item id</param>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>
        ///   <c>true</c> if the item is in the path of an existing or pending stream location; otherwise, <c>false</c>.
        /// </returns>
        public bool IsItemInThePathOfAnExistingOrPendingStreamLocation(int itemId, string dbPathOverride = null)
        {
            bool returnValue = false;
            // An item with no remote_url is never treated as being in a location path.
            var url = GetItemUrl(itemId, dbPathOverride);
            if (!string.IsNullOrEmpty(url))
            {
                var adminPushedUrls = GetAdminPushedStreamLocationUrls(dbPathOverride);
                if (adminPushedUrls.Count > 0)
                {
                    var match = adminPushedUrls.Find(s => s.Substring(0, s.LastIndexOf("/")).StartsWith(url, StringComparison.InvariantCultureIgnoreCase));
                    if (match != null)
                    {
                        returnValue = true;
                    }
                }

                if (returnValue == false)
                {
                    var urls = GetStreamLocationUrls(dbPathOverride);
                    if (urls.Count > 0)
                    {
                        // Same parent-prefix rule as above, applied to synced locations. It is
                        // only reached when no admin-assigned location matched.
                        var match = urls.Find(s => s.Substring(0, s.LastIndexOf("/")).StartsWith(url, StringComparison.InvariantCultureIgnoreCase));
                        if (match != null)
                        {
                            returnValue = true;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether the specified item id is in the path of an existing stream location.
        /// </summary>
        /// <param name="itemId">The item id</param>
        /// <param name="includeSiblingsOfItem">Include item's siblings in the list of inbound URLs</param>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>
        /// <c>true</c> if the item is in the path of an existing stream location; otherwise, <c>false</c>.
        /// </returns>
        public bool IsItemInThePathOfAStreamLocation(int itemId, bool includeSiblingsOfItem = false, string dbPathOverride = null)
        {
            bool returnValue = false;
            var url = GetItemUrl(itemId, dbPathOverride);
            if (!string.IsNullOrEmpty(url))
            {
                // First test: does any synced location's URL start with this item's URL, meaning
                // the item is the location or one of its ancestors?
                returnValue = this.IsUrlInThePathOfAStreamLocation(url, dbPathOverride);

                // if we are deleting something, levy the extra cost of another query do determine if the item is a sibling of the sibling of the selected item is in the path of an admin pushed stream location - that way the last instance of a site can be deleted even though there's still a stream location pointed at a sibling
                if (!returnValue & includeSiblingsOfItem)
                {
                    // first find out if there are any existing stream locations
                    var existingStreamLocationUrls = GetStreamLocationUrls(dbPathOverride);
                    if (existingStreamLocationUrls.Count > 0)
                    {
                        var itemUrlWithoutLeaf = url.Substring(0, url.LastIndexOf("/"));
                        var existingStreamLocationUrlMatch = existingStreamLocationUrls.Find(s => itemUrlWithoutLeaf.Equals(s.Substring(0, s.LastIndexOf("/")), StringComparison.InvariantCultureIgnoreCase));
                        if (existingStreamLocationUrlMatch != null)
                        {
                            returnValue = true;
                        }
                    }

                    if (returnValue == false)
                    {
                        var adminPushedUrls = GetAdminPushedStreamLocationUrls(dbPathOverride);
                        if (adminPushedUrls.Count > 0)
                        {
                            var itemUrlWithoutLeaf = url.Substring(0, url.LastIndexOf("/"));
                            // For admin-assigned locations, a prefix test is used instead of
                            // equality. Any location whose parent lies at or below the item's
                            // parent counts.
                            var adminPushedStreamLocationUrlMatch = adminPushedUrls.Find(s => s.Substring(0, s.LastIndexOf("/")).StartsWith(itemUrlWithoutLeaf, StringComparison.InvariantCultureIgnoreCase));
                            if (adminPushedStreamLocationUrlMatch != null)
                            {
                                returnValue = true;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether the specified item id is a document set in SharePoint
        /// </summary>
        /// <param name="itemId">The item unique identifier.</param>
        /// <param name="dbPathOverride">The database path override.</param>
        /// <returns>
        ///   <c>true</c> if the item is a document set; otherwise, <c>false</c>.
        /// </returns>
        public bool IsItemASharePointDocumentSet(int itemId, string dbPathOverride = null)
        {
            bool returnValue = false;
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            // Any non-empty MetaInfo_vti_contenttypeorder value marks the item as a document set.
            // An empty or absent value does not.
            string commandText = $"select StringValue from DynamicFieldInstance where FieldTargetId = '{itemId}' and FieldDisplayName = 'MetaInfo_vti_contenttypeorder'";
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    using (var command = new SQLiteCommand(commandText, conn))
                    {
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                try
                                {
                                    var value = reader["StringValue"] as string;
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        returnValue = true;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }

                    conn.Close();
                }
            }

            return returnValue;
        }

		/// <summary>
		/// Gets recents streamLocation IDs.
		/// </summary>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns>Dictionary{locationId, itemID}</returns>
		public Dictionary<int, int> GetRecentsStreamLocationIds(string dbPathOverride = null)
		{
			Dictionary<int, int> locationIDs = new Dictionary<int, int>();
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			// The WHERE on st.DisplayName keeps only locations pinned to a stream named 'Recents'.
			// Rows are ordered by location key, so when a location appears through several pins
			// the first one is kept.
			string commandText = $"select l.pk as [LocationId], l.itemid as [ItemId] from location l left outer join locationpin lp on l.pk = lp.locationid left outer join itemstream st on lp.itemstreamid = st.pk where st.DisplayName = 'Recents' order by l.pk asc";	
			if(!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					using (var command = new SQLiteCommand(commandText, conn))
					{
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while(reader.Read())
							{
								try
								{
									// GetInt32 throws on a null column; the catch skips such a
									// row.
									int locId = reader.GetInt32(0);
									int itemId = reader.GetInt32(1);
									// Only positive ids are kept, and each location appears once.
									if(locId > 0 && itemId > 0 && !locationIDs.ContainsKey(locId))
									{
										locationIDs.Add(locId, itemId);
									}
								}
								catch (Exception)
								{
								}
							}
						}
					}

					conn.Close();
				}
			}

			return locationIDs;
		}

		/// <summary>
		/// Gets the grouping for the specified folders based upon the the view column.
		/// </summary>
		/// <param name="allFolders"></param>
		/// <param name="viewId"></param>
		/// <param name="dbPathOverride"></param>
		/// <returns>Dictionary{hermesItemId, PropsGroupeByList}</returns>
		public Dictionary<int, List<string>> GetFolderGrouping(List<int> allFolders, int viewId, string dbPathOverride = null)
		{
			// Every folder gets an entry even if no grouping applies. A duplicate id in allFolders
			// makes Add throw. An empty list returns an empty dictionary without touching the
			// database.
			Dictionary<int, List<string>> folderAndPropsGroupingList = new Dictionary<int, List<string>>();
			foreach (int folderId in allFolders)
			{
				folderAndPropsGroupingList.Add(folderId, new List<string>());
			}
			if (folderAndPropsGroupingList.Count > 0)
			{
				List<string> propsGroupingList = this.GetPropertiesForViewGroupBy(viewId, dbPathOverride);

				//group by property list is in presentation order, counting 0 to n - the same order the data query column display the group columns
				if (propsGroupingList.Count > 0)
				{
					for (int i = 0; i < propsGroupingList.Count; i++)
					{
						// Entries look like "Display|FieldName|COLLAPSED|ASCENDING", so element 1
						// is the internal field name. That name is what is matched against
						// FieldDisplayName in the query.
						var propsGroupingParts = propsGroupingList[i].Split("|".ToCharArray());
						var propName = propsGroupingParts.GetValue(1);

						// Slot i is filled with "None" for every folder before querying. That
						// keeps each folder's list aligned with the group order even when a folder
						// has no value for this property.
						foreach (var folderId in allFolders)
						{
							folderAndPropsGroupingList[folderId].Add("None");
						}

						string dbPath = Galsarel.General.AppSettings.WorkingFolder;
						// The folder ids are joined into the IN list, e.g. "12,15,20". A separate
						// connection is opened for each grouping property.
						string commandText = $"select FieldTargetId, StringValue from DynamicFieldInstance where FieldTargetId in ({string.Join<int>(",", allFolders)}) and FieldDisplayName = @PropName";
						if (!string.IsNullOrEmpty(dbPathOverride))
						{
							dbPath = dbPathOverride;
						}

						lock (_databaseLock)
						{
							using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
							{
								conn.Open();
								using (var command = new SQLiteCommand(commandText, conn))
								{
									SQLiteParameter[] parameters = { new SQLiteParameter("PropName", propName) };
									command.Parameters.AddRange(parameters);
									using (SQLiteDataReader reader = command.ExecuteReader())
									{
										while (reader.Read())
										{
											try
											{
												int hermesItemId = Convert.ToInt32(reader["FieldTargetId"]);
												var value = reader["StringValue"] as string;
												if (!string.IsNullOrEmpty(value))
												{
													// For example, the lookup text "3;#Red;#5;#Blue"
													// becomes "Red,Blue".
													if(value.Contains(";#"))
													{
														//lookups are stored in the format {id};#value;#{id};#value;#{id};#value
														//we'll just get the values ignoring the id/lookup relationship
														value = string.Join(",", GetDelimitedLookupValuesList(value));
													}
													// Overwrites the "None" placeholder at this group's
													// position. An id returned by the query that is not
													// among the folders throws and is skipped by the
													// catch.
													folderAndPropsGroupingList[hermesItemId][i] = value;
												}
											}
											catch (Exception)
											{
											}
										}
									}
								}

								conn.Close();
							}
						}
					}
				}
			}
	
			return folderAndPropsGroupingList;
		}

		/// <summary>
		/// Parses a delimited lookup field column value into a list, where the {id} and lookup prefix are excluded
		/// </summary>
		/// <param name="sFieldValue"></param>
		/// <returns>A List of values for the lookup column in string format or empty list if no match is made.</returns>
		private static List<string> GetDelimitedLookupValuesList(string sFieldValue)
		{
			List<string> matches = new List<string>();
			// The value class [(\w*)+\s] is a character set: word characters, whitespace and the
			// literal characters ( ) * +. A value stops at ';' or any other punctuation. For
			// "3;#Red;#5;#Blue" the matches are "3;#Red" and "5;#Blue".
			Regex regEx = new Regex(@"(?<id>(\d+));[#](?<value>[(\w*)+\s]+)", RegexOptions.Compiled);
			for (Match match = regEx.Match(sFieldValue); match.Success; match = match.NextMatch())
			{
				matches.Add(match.Groups["value"].Value);
			}

			return matches;
		}

		/// <summary>
		/// Gets the view definition for the specified view id.
		/// </summary>
		/// <param name="viewId"></param>
		/// <param name="dbPathOverride"></param>
		/// <returns>View definition or empty string if none found</returns>
		public string GetViewDefinition(int viewId, string dbPathOverride = null)
		{
			string viewDefinition = string.Empty;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			// view_DATA holds the view definition as UTF-8 bytes. If several rows matched, the
			// last one decoded wins. A value that is not a byte array throws in the cast and
			// leaves the previous result.
			string commandText = $"select view_DATA from view where pk = '{viewId}'";
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					using (var command = new SQLiteCommand(commandText, conn))
					{
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								try
								{
									byte[] bytes = new byte[] { };
									bytes = (Byte[])reader["view_DATA"];
									viewDefinition = System.Text.Encoding.UTF8.GetString(bytes);
								}
								catch (Exception)
								{
								}
							}
						}
					}

					conn.Close();
				}
			}

			return viewDefinition;
		}

		/// <summary>
		/// Gets the field dictionary for the specificied view
		/// </summary>
		/// <param name="viewId"></param>
		/// <param name="dbPathOverride"></param>
		/// <returns>Dictionary for the list fields, consisting of {fieldName, displayName}</returns>
		public Dictionary<string, string> GetFieldDictionaryForView(int viewId, string dbPathOverride = null)
		{
			Dictionary<string, string> fieldDictionary = new Dictionary<string, string>();
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			// Fields are taken from the list that owns the view.
			string commandText = $"select field_name, display_name from field where list in (select list from view where pk = '{viewId}')";
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					using (var command = new SQLiteCommand(commandText, conn))
					{
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								try
								{
									string fieldName = reader["field_name"] as string;
									string displayName = reader["display_name"] as string;
									// The first display name seen for a field name is kept. A null
									// field name throws in ContainsKey, and the catch skips that
									// row.
									if (!fieldDictionary.ContainsKey(fieldName))
									{
										fieldDictionary.Add(fieldName, displayName);
									}
								}
								catch (Exception)
								{
								}
							}
						}
					}

					conn.Close();
				}
			}

			return fieldDictionary;
		}

		/// <summary>
		/// Gets the list of properties that the view uses for GROUPING -- the order of the properties in the collection is the same order that the UI will display the groups (lowest number to highest).
		/// </summary>
		/// <param name="viewId"></param>
		/// <param name="dbPathOverride"></param>
		/// <returns>List of properties that the view uses for GROUPING, where each property list entry is Group Name|Property Display Name|IsCollapsed|IsAscending</returns>
		public List<string> GetPropertiesForViewGroupBy(int viewId, string dbPathOverride = null)
		{
			List<string> viewGroupByList = new List<string>();

			//if Collapse doesn't exist, default is true
			bool groupCollapse = true;
			
			string viewDefinition = this.GetViewDefinition(viewId, dbPathOverride);
			if (!string.IsNullOrEmpty(viewDefinition))
			{
				JObject o = JObject.Parse(viewDefinition);
				IEnumerable<JToken> collapsed = o.SelectTokens("$.['Query']['GroupBy'].Collapse");
				if(collapsed != null)
				{
					bool result = groupCollapse;
					if(Boolean.TryParse(collapsed.FirstOrDefault()?.ToString(), out result))
					{
						groupCollapse = result;
					}
				}

				// FieldRef may be an array when several group fields exist, or a single object
				// when only one exists. The array paths are tried first.
				IEnumerable<JToken> viewGroupProperties = o.SelectTokens("$.['Query']['GroupBy']['FieldRef'][*].Name");
				IEnumerable<JToken> viewGroupAscending = o.SelectTokens("$.['Query']['GroupBy']['FieldRef'][*].Ascending");

				var singleInstance = false;
				foreach(var item in viewGroupProperties)
				{
					singleInstance = true;
					break;
				}

				// No array elements were found, so the single-object form of FieldRef is used
				// instead.
				if (!singleInstance)
				{
					viewGroupProperties = o.SelectTokens("$.['Query']['GroupBy']['FieldRef'].Name");
					viewGroupAscending = o.SelectTokens("$.['Query']['GroupBy']['FieldRef'].Ascending");
				}

				// Ascending flags are stored by position so they can be paired with the field
				// names by the same index. A missing or unparsable flag counts as ascending.
				int index = 0;
				Dictionary<int, bool> viewAscDictionary = new Dictionary<int, bool>();
				foreach (var item in viewGroupAscending)
				{
					bool grpAescending = true;
					try
					{
						if (Boolean.TryParse(item.ToString(), out grpAescending))
						{
							viewAscDictionary.Add(index++, grpAescending);
						}
						else
						{
							viewAscDictionary.Add(index++, true);
						}
					}
					catch (Exception)
					{
						viewAscDictionary.Add(index++, true);
					}
				}

				index = 0;
				Dictionary<string, string> fieldDictionary = null;

				foreach (var item in viewGroupProperties)
				{
					if (fieldDictionary == null)
					{
						fieldDictionary = this.GetFieldDictionaryForView(viewId, dbPathOverride);
					}

					string fieldName = item.ToString();
					bool grpAescending = true;
					if (viewAscDictionary.ContainsKey(index))
					{
						grpAescending = viewAscDictionary[index];
					}

					// The index advances even for fields dropped below, keeping each name paired
					// with its own Ascending flag.
					index++;

					// Group fields not defined on the view's list are left out. The result can
					// therefore be shorter than the GroupBy list.
					if (fieldDictionary.ContainsKey(fieldName))
					{
						// Example entry: "Status|Status|COLLAPSED|ASCENDING". A flag that is off
						// is written as "false" rather than as an opposite word.
						viewGroupByList.Add($"{fieldDictionary[fieldName]}|{fieldName}|{(groupCollapse ? "COLLAPSED" : "false")}|{(grpAescending ? "ASCENDING" : "false")}");
					}
				}
			}

			return viewGroupByList;
		}

		/// <summary>
		/// Updates and returns the ItemPendingRemoteEdit based upon the passed in information.
		/// </summary>
		/// <param name="itemPendingRemoteEdit">ItemPendingRemoteEdit</param>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns>ItemPendingRemoteEdit</returns>
		public bool UpdatePendingRemoteEditInfo(ref ItemPendingRemoteEdit itemPendingRemoteEdit, string dbPathOverride = null)
        {
            // The helpers below reuse this one connection and take no lock of their own. They must
            // only be called while _databaseLock is held.
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					//1. Get the remote url of the item that owns the pending remote edit
					string remoteUrlForParent = this.GetRemoteUrlForItem(conn, itemPendingRemoteEdit.RemoteParentID);

					if (!string.IsNullOrWhiteSpace(remoteUrlForParent))
					{
						//2. Use it to find the FieldTargetId using the remoteUrlForParent plus the pending remote edit's encoded name
						int fieldTargetId = -1;
						// The child's expected remote address is the parent's address plus "/"
						// plus the encoded name. It must equal a stored remote_url exactly.
						var newRemoteUrl = remoteUrlForParent + "/" + itemPendingRemoteEdit.EncodedName;
						using (var command = new SQLiteCommand("select FieldTargetId from dynamicfieldinstance where FieldDisplayName='remote_url' and StringValue = @RemoteUrl", conn))
						{
							SQLiteParameter[] parameters = { new SQLiteParameter("RemoteUrl", newRemoteUrl) };
							command.Parameters.AddRange(parameters);
							using (SQLiteDataReader reader = command.ExecuteReader())
							{
								while (reader.Read())
								{
									fieldTargetId = Convert.ToInt32(reader["FieldTargetId"]);
									break;
								}
							}
						}

						//3. Use the FieldTargetId to get the item's remote id field value
						if (fieldTargetId > 0)
						{
							int itemRemoteId = -1;
							using (var command = new SQLiteCommand($"select StringValue from dynamicfieldinstance where FieldDisplayName='Id' and FieldTargetId = {fieldTargetId}", conn))
							{
								using (SQLiteDataReader reader = command.ExecuteReader())
								{
									while (reader.Read())
									{
										// A non-numeric Id value throws here, and nothing in this
										// method catches it.
										itemRemoteId = Convert.ToInt32(reader["StringValue"]);
										break;
									}
								}
							}

							//4. if got the remote id item, fill in the itemPendingRemoteEdit
							if (itemRemoteId > 0)
							{
								// The ref object is only changed when a positive remote id is
								// found. Otherwise the caller's values are left as they were.
								itemPendingRemoteEdit.RemoteID = itemRemoteId;
								itemPendingRemoteEdit.RemoteUrl = newRemoteUrl;
								itemPendingRemoteEdit.RemoteListUrl = this.GetListRemoteUrl(conn, fieldTargetId);
							}
						}
					}

					conn.Close();
				}
			}

			return itemPendingRemoteEdit.HasRemoteID;
        }

		/// <summary>
		/// Gets the list remote URL for a fieldTargetId
		/// </summary>
		/// <param name="dbConnection">SQLiteConnection</param>
		/// <param name="fieldTargetId">targetId</param>
		/// <returns>Remote Url for the list</returns>
		private string GetListRemoteUrl(SQLiteConnection dbConnection, int fieldTargetId)
		{
			//1. Find the list id
			string remoteUrl = string.Empty;
			// A result of -1 means no enclosing list or site was found, and an empty URL is
			// returned.
			int listId = this.GetListIdForItem_Recursive(dbConnection, fieldTargetId);
			if (listId > 0)
			{
				//2. Find the list remote url using the list id
				remoteUrl = this.GetRemoteUrlForItem(dbConnection, listId);
			}

			return remoteUrl;
		}

		/// <summary>
		/// Gets the remote URL for an itemId
		/// </summary>
		/// <param name="dbConnection">SQLiteConnection</param>
		/// <param name="itemId">ItemId</param>
		/// <returns>Remote url</returns>
		private string GetRemoteUrlForItem(SQLiteConnection dbConnection, int itemId)
		{
			string remoteUrl = string.Empty;
			using (var command = new SQLiteCommand($"select StringValue from dynamicfieldinstance where FieldDisplayName='remote_url' and FieldTargetId = {itemId}", dbConnection))
			{
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						remoteUrl = reader["StringValue"].ToString();
						break;
					}
				}
			}

			return remoteUrl;
		}

		/// <summary>
		/// Gets the List for Item.  Uses recursion to walk "up the tree" until it finds the list item.
		/// </summary>
		/// <param name="dbConnection">SqlLiteConnection</param>
		/// <param name="hermesItemId">Hermes item id</param>
		/// <returns>ListId that the item is contained in or -1</returns>
		private int GetListIdForItem_Recursive(SQLiteConnection dbConnection, int hermesItemId)
		{
			// No row leaves itemType empty, so the method returns -1.
			string commandText = $"select ParentId, ItemType from dynamicitem where pk = {hermesItemId}";
            int parentId = -1;
			string itemType = string.Empty;
			using (var command = new SQLiteCommand(commandText, dbConnection))
			{
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						parentId = Convert.ToInt32(reader["ParentId"]);
						itemType = reader["ItemType"].ToString();
						break;
					}
				}
			}

			//returns the current item id if the item is a list
			if (itemType == "list" || itemType == "site")
			{
				return hermesItemId;
			}

			//item is a folder or document, recursively search for the list item
			if (parentId > 0)
			{
				// Only folders and documents climb further. Any other item type, or a parent id of
				// 0 or less, yields -1. The walk ends only when the parent chain reaches one of
				// these stopping cases.
				if (itemType == "folder" || itemType == "document")
				{
					return this.GetListIdForItem_Recursive(dbConnection, parentId);
				}
			}

			return -1;
		}

        /// <summary>
        /// Gets the List for Item when they need it for a library.  Uses recursion to walk "up the tree" until it finds the list item.
        /// </summary>
        /// <param name="dbConnection">SqlLiteConnection</param>
        /// <param name="hermesItemId">Hermes item id</param>
        /// <returns>Id of the containing list or site, or -1</returns>
        private int GetListIdForItemRecursive_IfLibrary(SQLiteConnection dbConnection, int hermesItemId)
        {
            // The outer join keeps the item row even when it has no is_library field. In that case
            // FieldDisplayName comes back empty.
            string commandText = $"select p.ParentId as ParentId, p.ItemType as ItemType,m.FieldDisplayName as FieldDisplayName,m.BooleanValue as BooleanValue from dynamicitem p left outer join dynamicfieldinstance m on m.FieldTargetId=p.pk  and m.FieldDisplayName='is_library' where p.pk = '{hermesItemId}'";
            int parentId = -1;
            string itemType = string.Empty;
            string fieldDisplayName = string.Empty;
            string booleanValue = string.Empty;
            using (var command = new SQLiteCommand(commandText, dbConnection))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        parentId = Convert.ToInt32(reader["ParentId"]);
                        itemType = reader["ItemType"].ToString();
                        fieldDisplayName = reader["FieldDisplayName"].ToString();
                        booleanValue = reader["BooleanValue"].ToString();
                        break;
                    }
                }
            }

            // A library item is skipped over: the normal walk starts from its parent.
            if (fieldDisplayName == "is_library" && booleanValue == "1")
            {
                return this.GetListIdForItem_Recursive(dbConnection, parentId);
            }
			//returns the parent id if the item is a list
			else if (itemType == "list" || itemType == "site")
            {
                // Unlike GetListIdForItem_Recursive, a list or site item here yields its parent
                // id, not its own id.
                return parentId;
            }

            //item is a folder or document, recursively search for the list item
            else if (parentId > 0)
            {
                if (itemType == "folder" || itemType == "document")
                {
                    return this.GetListIdForItem_Recursive(dbConnection, parentId);
                }
            }

			General.LocalLogger.Instance.Info("GetListIdForItem method in HermesDirect");

			return -1;
        }

		/// <summary>
		/// Gets the display name from the specified fieldname of a list item
		/// </summary>
		/// <param name="hermesItemId">HermesItemId of the list or child of the list</param>
		/// <param name="fieldName">Field name</param>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns>The display name or empty string if none found</returns>
		public string GetDisplayNameFromFieldName(int hermesItemId, string fieldName, string dbPathOverride = null)
		{
			string displayName = string.Empty;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					// When no list is found, the lookup runs against list '-1' and returns an
					// empty string.
					int listId = GetListIdForItem_Recursive(conn, hermesItemId);
					string commandText = $"select display_name from field where list = '{listId}' and field_name = @FieldName";
					using (var command = new SQLiteCommand(commandText, conn))
					{
						SQLiteParameter[] parameters = { new SQLiteParameter("FieldName", fieldName) };
						command.Parameters.AddRange(parameters);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								try
								{
									displayName = reader["display_name"] as string;
									break;
								}
								catch (Exception)
								{
									displayName = string.Empty;
								}
							}
						}
					}

					conn.Close();
				}
			}

			return displayName;
		}

		/// <summary>
		/// Gets the fieldName from the specified display name name of a list item
		/// </summary>
		/// <param name="hermesItemId">HermesItemId of the list or child of the list</param>
		/// <param name="displayName">Display name</param>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns>The field name or empty string if none found</returns>
		public string GetFieldNameFromDisplayName(int hermesItemId, string displayName, string dbPathOverride = null)
		{
			string fieldName = string.Empty;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					int listId = GetListIdForItem_Recursive(conn, hermesItemId);
					string commandText = $"select field_name from field where list = '{listId}' and display_name = @DisplayName";
					using (var command = new SQLiteCommand(commandText, conn))
					{
						SQLiteParameter[] parameters = { new SQLiteParameter("DisplayName", displayName) };
						command.Parameters.AddRange(parameters);
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								try
								{
									fieldName = reader["field_name"] as string;
									break;
								}
								catch (Exception)
								{
									fieldName = string.Empty;
								}
							}
						}
					}

					conn.Close();
				}
			}

			return fieldName;
		}

		/// <summary>
		/// Deletes the synchronize token for the item.
		/// </summary>
		/// <param name="itemId">The item identifier.</param>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns>bool</returns>
		public bool DeleteSyncTokenForItem(int itemId, string dbPathOverride = null)
		{
			bool returnValue = false;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			// The token is blanked rather than the row deleted. The method returns true only when
			// at least one row changed. LIKE without wildcards acts as an equality test here,
			// ignoring ASCII case.
			string commandText = $"update DynamicFieldInstance set StringValue = '' where FieldTargetId = '{itemId}' and FieldDisplayName like 'sync_token'";
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					using (var command = new SQLiteCommand(commandText, conn))
					{
						returnValue = command.ExecuteNonQuery() > 0;
					}

					conn.Close();
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Gets the sync site remote URL.
		/// </summary>
		/// <param name="hermesItemId">The hermes item identifier.</param>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns></returns>
		public string GetSyncSiteRemoteUrl(int hermesItemId, string dbPathOverride = null)
		{
			string returnValue = string.Empty;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					// The list id may be -1, in which case no row matches and an empty URL is
					// returned.
					int listId = this.GetListIdForItemRecursive_IfLibrary(conn, hermesItemId);
					string commandText = $"select StringValue from dynamicfieldinstance where FieldDisplayName='remote_url' and FieldTargetId = '{listId}'";
					using (var command = new SQLiteCommand(commandText, conn))
					{
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								try
								{
									returnValue = reader["StringValue"] as string;
									break;
								}
								catch (Exception)
								{
									returnValue = string.Empty;
								}
							}
						}
					}

					conn.Close();

					LocalLogger.Instance.Info("GetSyncSiteRemoteUrl method in HermesDirect");
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Gets the sync token for parent list.
		/// </summary>
		/// <param name="itemId">The item identifier.</param>
		/// <param name="effectiveItemIdForSyncToken">If the item is a document, the list ID that contains the document.  This is needed because it's the only way we can tell if a list item is a document library or not.</param>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns>sync token from the list that was the parent list of the current item.</returns>
		public string GetSyncTokenForParentList(int itemId, out int effectiveItemIdForSyncToken, string dbPathOverride = null)
		{
			string syncTokenForParentList = string.Empty;
			// Defaults to the item itself, so callers get the original id back when no parent list
			// token is found.
			effectiveItemIdForSyncToken = itemId;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					//note: "is_library" is not exactly what we would normally consider the criteria to determine if a custom list is a library or not, but this is the only way we can determine based upon backend info
					string commandText = $"select p.FieldTargetId as ParentListId, p.StringValue as ParentListSyncToken from DynamicFieldInstance m left outer join DynamicFieldInstance p on (p.FieldTargetId = m.IntegerValue and m.FieldDisplayName = 'list') or (p.FieldTargetId = m.FieldTargetId and m.FieldDisplayName = 'is_library' and m.BooleanValue = 1) where p.FieldDisplayName = 'sync_token' and m.FieldTargetId like '{itemId}'";
					using (var command = new SQLiteCommand(commandText, conn))
					{
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								var token = reader["ParentListSyncToken"]?.ToString();
								var list = reader["ParentListId"]?.ToString();
								int listIdNum;
								// Any missing token or a list id that is not a positive integer
								// stops the search and leaves both results at their defaults. The
								// token stays empty and the effective id stays the item id.
								if ((token == null) || (list == null) || !Int32.TryParse(list, out listIdNum) || (0 >= listIdNum))
								{
									break;
								}

								syncTokenForParentList = token;
								effectiveItemIdForSyncToken = listIdNum;
								break;
							}
						}
					}

					conn.Close();
				}
			}

			return syncTokenForParentList;
		}

		/// <summary>
		/// Gets the guid of the list containing this item
		/// </summary>
		/// <param name="itemId">The item identifier.</param>
		/// <param name="dbPathOverride">The database path override.</param>
		/// <returns>GUID trimmed of {}, upper-cased</returns>
		public string GetListGuid(int itemId, string dbPathOverride = null)
		{
			string guid = string.Empty;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					string commandText = $"select StringValue from DynamicFieldInstance where FieldDisplayName = 'GUID' and FieldTargetId like '{itemId}'";
					using (var command = new SQLiteCommand(commandText, conn))
					{
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								// For example, "{ab12-...}" becomes "AB12-...". The first matching
								// row wins.
								guid = reader["StringValue"]?.ToString().Trim("{}".ToCharArray()).ToUpperInvariant();
								break;

							}
						}
					}

					conn.Close();
				}
			}

			return guid;
		}


        /// <summary>
        /// Set cookies in db
        /// </summary>
        /// <param name="AccountUrl">Account url</param>
        /// <param name="cookies">Cookies</param>
        public void SetCookiesIndb(string AccountUrl, string cookies)
        {
            string siteCookiesId = string.Empty;

            // Any failure, including a malformed AccountUrl, is swallowed, and nothing is stored.
            try
            {
                var uri = new Uri(AccountUrl);
                var siteurl = string.Format("{0}://{1}", uri.Scheme, uri.Host);

                // Storage always uses the working-folder database, because no override is passed.
                // A row is added when none exists for the site; otherwise the first matching row
                // is updated.
                siteCookiesId = CheckAccountcookies(siteurl);
                if (string.IsNullOrEmpty(siteCookiesId))
                {
                    AddAccountcookies(siteurl, cookies);
                }
                else
                {
                    UpdateAccountcookies(siteCookiesId, cookies);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets Account cookies
        /// </summary>
        /// <param name="AccountUrl">Account url</param>
        /// <returns>cookies</returns>
        public string GetAccountcookies(string AccountUrl, string dbPathOverride = null)
        {
            string accountcookies = string.Empty;
            var accCookiesPool = new Dictionary<string, string>();
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            // A malformed or null AccountUrl throws here, before the database is opened.
            var uri = new Uri(AccountUrl);
            var siteurl = string.Format("{0}://{1}", uri.Scheme, uri.Host);

            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    // This is a prefix match on the site key, so rows for longer URLs that begin
                    // with it are also loaded. Two rows with the same FieldDisplayName make Add
                    // throw.
                    using (var command = new SQLiteCommand("SELECT FieldDisplayName,StringValue FROM DynamicFieldInstance where FieldDisplayName like @SiteUrl || '%' and FieldType='CookiesValue'", conn))
                    {
                        SQLiteParameter[] parameters = { new SQLiteParameter("SiteUrl", siteurl) };
                        command.Parameters.AddRange(parameters);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                accCookiesPool.Add(reader["FieldDisplayName"].ToString(), reader["StringValue"].ToString());
                            }
                        }
                    }

                    conn.Close();
                }
            }

            // An entry stored under the full account URL takes precedence over one stored under
            // the bare site key.
            if (accCookiesPool.ContainsKey(AccountUrl))
            {
                accountcookies = accCookiesPool[AccountUrl];
            }
            else if (accCookiesPool.ContainsKey(siteurl))
            {
                accountcookies = accCookiesPool[siteurl];
            }

            return accountcookies;
        }

        /// <summary>
        /// Checks whether cookies are stored for the account
        /// </summary>
        /// <param name="AccountUrl">Account url</param>
        /// <returns>Primary key of the stored cookies if found</returns>
        private string CheckAccountcookies(string AccountUrl, string dbPathOverride = null)
        {
            string pk = string.Empty;
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    // A prefix match, so the first cookie row whose key starts with this site is
                    // returned. An empty result means none was found.
                    using (var command = new SQLiteCommand("SELECT pk FROM DynamicFieldInstance where FieldDisplayName like @AccountUrl || '%' and FieldType='CookiesValue'", conn))
                    {
                        SQLiteParameter[] parameters = { new SQLiteParameter("AccountUrl", AccountUrl ?? string.Empty) };
                        command.Parameters.AddRange(parameters);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                pk = reader["pk"].ToString();
                                break;
                            }
                        }
                    }

                    conn.Close();
                }
            }

            return pk;
        }

        /// <summary>
        /// add cookies in db
        /// </summary>
        /// <param name="AccountUrl">Account url</param>
        /// <param name="cookies">Cookies</param>
        private bool AddAccountcookies(string AccountUrl, string cookies, string dbPathOverride = null)
        {
            bool isAdded = false;
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    // Cookie rows live in DynamicFieldInstance. FieldDisplayName holds the site
                    // key and FieldType 'CookiesValue' marks them as cookie rows. No FieldTargetId
                    // is set.
                    using (var command = new SQLiteCommand("INSERT INTO DynamicFieldInstance (FieldInternalName,FieldDisplayName,FieldType,StringValue) VALUES(@InternalName, @AccountUrl, @FieldType, @Cookies);", conn))
                    {
                        SQLiteParameter[] parameters =
                        {
                            new SQLiteParameter("InternalName", "UploadItemSearch"),
                            new SQLiteParameter("AccountUrl", AccountUrl ?? string.Empty),
                            new SQLiteParameter("FieldType", "CookiesValue"),
                            new SQLiteParameter("Cookies", cookies ?? string.Empty)
                        };
                        command.Parameters.AddRange(parameters);
                        isAdded = command.ExecuteNonQuery() > 0;
                    }

                    conn.Close();
                }
            }

            return isAdded;
        }

        /// <summary>
        /// edit cookies in db
        /// </summary>
        /// <param name="ID">Primary key of the stored cookies</param>
        /// <param name="cookies">Cookies</param>
        private bool UpdateAccountcookies(string ID, string cookies, string dbPathOverride = null)
        {
            bool isUpdated = false;
            string dbPath = Galsarel.General.AppSettings.WorkingFolder;
            if (!string.IsNullOrEmpty(dbPathOverride))
            {
                dbPath = dbPathOverride;
            }

            lock (_databaseLock)
            {
                using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
                {
                    conn.Open();
                    // The FieldType condition keeps this update from touching any non-cookie row
                    // that happens to share the key.
                    using (var command = new SQLiteCommand("UPDATE DynamicFieldInstance SET StringValue = @Cookies WHERE pk = @Id AND FieldType = 'CookiesValue';", conn))
                    {
                        SQLiteParameter[] parameters = { new SQLiteParameter("Cookies", cookies ?? string.Empty), new SQLiteParameter("Id", ID ?? string.Empty) };
                        command.Parameters.AddRange(parameters);
                        isUpdated = command.ExecuteNonQuery() > 0;
                    }

                    conn.Close();
                }
            }

            return isUpdated;
        }

		/// <summary>
		/// Get Remote Url for Item And return LocalPk 
		/// </summary>
		/// <param name="itemId">Hermes item id</param>
		/// <param name="pk">local Item Unique Id output parameter</param>
		/// <returns>Remote Url</returns>
		public string GetRemoteUrlForItem(int itemId, out int pk, string dbPathOverride = null)
		{
			pk = 0;
			string remoteUrl = string.Empty;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					// The pk handed back through the out parameter is the key of the remote_url
					// row in DynamicFieldInstance, not the item id. It is the value that
					// UpdateRemoteUrlForItem expects as its first argument.
					using (var command = new SQLiteCommand(string.Format("select pk,StringValue from dynamicfieldinstance where FieldDisplayName='remote_url' and FieldTargetId = {0}", itemId), conn))
					{
						using (SQLiteDataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								remoteUrl = reader["StringValue"].ToString();
								pk = Convert.ToInt32(reader["pk"]);
								break;
							}
						}
					}

					conn.Close();
				}
			}

			return remoteUrl;
		}

		/// <summary>
		/// Update Remote Url for given pk means instead of delete and add, just update remote url
		/// </summary>
		/// <param name="remoteUrlFieldPk">Key (pk) of the item's remote_url row</param>
		/// <param name="remoteURL">Remote Url of item</param>
		/// <returns>bool</returns>
		public bool UpdateRemoteUrlForItem(int remoteUrlFieldPk, string remoteURL, string dbPathOverride = null)
		{
			bool returnValue = false;
			string dbPath = Galsarel.General.AppSettings.WorkingFolder;
			if (!string.IsNullOrEmpty(dbPathOverride))
			{
				dbPath = dbPathOverride;
			}

			lock (_databaseLock)
			{
				using (var conn = new SQLiteConnection($"Data Source=" + Path.Combine(dbPath, "data.db;Version=3;PRAGMA auto_vacuum = FULL; PRAGMA locking_mode = NORMAL; PRAGMA journal_mode = WAL;")))
				{
					conn.Open();
					// remoteUrlFieldPk is matched against the
					// DynamicFieldInstance row key (pk), as returned by GetRemoteUrlForItem(int,
					// out int, string). The FieldDisplayName test limits the update to remote_url
					// rows, so a key belonging to any other field changes nothing and the method
					// returns false.
					using (var command = new SQLiteCommand(string.Format("UPDATE DynamicFieldInstance SET StringValue = @RemoteUrl where pk={0} and FieldDisplayName='remote_url'", remoteUrlFieldPk), conn))
					{
						SQLiteParameter[] parameters = { new SQLiteParameter("RemoteUrl", remoteURL ?? string.Empty) };
						command.Parameters.AddRange(parameters);
						returnValue = command.ExecuteNonQuery() > 0;
					}

					conn.Close();
				}
			}

			return returnValue;
		}
	}
}
