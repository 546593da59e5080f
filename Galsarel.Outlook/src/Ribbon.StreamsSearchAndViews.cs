/*
 * Handles Outlook ribbon and folder context-menu commands for synced content: removing a stream,
 * opening a search dialog scoped to a folder, publishing a folder and switching a folder between
 * its home page and normal view. Each handler resolves the clicked or current folder's EntryID
 * through ContentManager and then works on that item's storage facets (Sync, Pst) or attributes.
 * Sync-backed work goes through an ISyncEngineItem whose StoreItem exposes the Hermes IItem.
 * Results leave through the Ribbon's events or through HermesManager, UploadManager and the
 * logging singleton. Most handlers catch exceptions and log them, so a failed click does not reach
 * Outlook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Galsarel.Diagnostics.Client;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

using Galsarel.General;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.UI.Classes;
using Galsarel.General.UI.Controls;
using Galsarel.General.UI.Views;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using Galsarel.Metadata;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Transfers;
using Galsarel.Outlook.Upload;
using ZenvoLin;

namespace Galsarel.Outlook
{
    public partial class Ribbon : Office.IRibbonExtensibility
    {
        /// <summary>
        /// Raises RemoveStreamClick with the item's StreamAttribute when the clicked folder is a
        /// known content item with a Stream attribute; in every other case it does nothing.
        /// </summary>
        public void RemoveStreamContextClick(
            IRibbonControl control)
        {
            try
            {
                // The ribbon context is read through dynamic, so a context without an EntryID
                // property throws at run time and lands in the catch below.
                dynamic entryId = ((dynamic)control.Context).EntryID;
                if (ContentManager.Instance.Contains(entryId))
                {
                    IContentItem citem = ContentManager.Instance[entryId];
                    if (citem.Attributes.ContainsType(AttributeTypes.Stream))
                    {
                        StreamAttribute streamAttrib = (StreamAttribute)citem.Attributes[AttributeTypes.Stream];
                        if (RemoveStreamClick != null)
                        {
                            // Subscribers receive the StreamAttribute itself as SyncEntity, not
                            // the content item.
                            RemoveStreamClick(this, new SyncEventArgs { SyncEntity = streamAttrib });
                        }
                    }
                }
            }
            catch
            {
                // Only a debug message is written, with no exception details, and the click ends
                // silently.
                LoggingManager.Instance.Debug(DebugTags.Outlook, "Failed to remove stream initiated from PST context menu.");
            }
        }

        /// <summary>
        /// Builds a search dialog for the clicked synced folder: it reads the id, name and provider
        /// from the Hermes item, derives a root service URL and a current-folder URL, raises a sync
        /// event, then shows a modal SearchPane whose location list comes from
        /// GetListOfSearchLocationOptions.
        /// </summary>
        public void SearchHostContextClick(
            IRibbonControl control)
        {
            try
            {
                dynamic entryId = ((dynamic)control.Context).EntryID;
                if (ContentManager.Instance.Contains(entryId))
                {
                    IContentItem citem = ContentManager.Instance[entryId] as IContentItem;
                    if (citem != null && citem.Contains(StorageTypes.Sync))
                    {
                        string webUrl = "";
                        string currentWebUrl = "";
                        string hostAddin = "";
                        string displayName = "";
                        int id = 0;
                        var origItem = citem[StorageTypes.Sync] as ISyncEngineItem;

                        TItem fieldItem = origItem.StoreItem;
                        IItem field = fieldItem.Field;

                        // Tokens for the folder's account are refreshed before any URL is
                        // requested from HermesManager below.
                        HermesManager.Instance.RefreshAccountAuthenticationTokens(field.getAccount());

                        id = field.getId();
                        displayName = field.getDisplayName().std_str();
                        // The provider name plus "/CurrentFolder" becomes the LiteSite Type, and
                        // the Dropbox branch is chosen by prefix, so "Dropbox/CurrentFolder" takes
                        // it.
                        hostAddin = field.getAccount().getProvider().getDisplayName().std_str() + "/CurrentFolder";
                        if (hostAddin.StartsWith("Dropbox"))
                        {
                            webUrl = "http://www.dropbox.com";
                            // This second lookup is keyed by the Hermes item id, not by the
                            // EntryID used above.
                            var contentItem = ContentManager.Instance[field.getId()];
                            if (contentItem.Contains(StorageTypes.Pst))
                            {
                                var paths = contentItem[StorageTypes.Pst].PathList;
                                if (paths.Count > 0)
                                {
                                    paths.RemoveAt(0);
                                }
                                currentWebUrl = webUrl + "/" + String.Join("/", paths.ToArray()).Replace("//", "");
                            }
                        }
                        else
                        {
                            // Other providers ask Hermes for both URLs; if the account has no root
                            // item, webUrl stays empty and everything below is skipped.
                            currentWebUrl = HermesManager.Instance.GetFolderWebPageUrl(field);
                            IItem rootItem = HermesManager.Instance.GetRootItemForAccount(field.getAccount());
                            if (rootItem != null)
                            {
                                webUrl = HermesManager.Instance.GetFolderWebPageUrl(rootItem);
                            }
                        }

                        origItem.Release();

                        // An empty webUrl means nothing more happens: no event, no gesture and no
                        // dialog.
                        if (!String.IsNullOrEmpty(webUrl))
                        {
                            // StoreItem is read again here; when it is null, the handler raises
                            // SyncAllOnClick instead of the single-item SyncItemOnClick.
                            TItem engineItem = origItem.StoreItem;
                            if (engineItem != null)
                            {
                                IItem syncItem = engineItem.Field;
                                SyncEventArgs se = new SyncEventArgs { SyncEntity = syncItem };
                                if (SyncItemOnClick != null)
                                {
                                    // UndeferLogin runs for the content item before
                                    // SyncItemOnClick is raised.
                                    HermesManager.Instance.UndeferLogin(citem);
                                    LoggingManager.Instance.Info(String.Format("SearchHostContextClick:citem.IsRoot={0}", citem.IsRoot));
                                    SyncItemOnClick(this, se);
                                }
                            }
                            else if (SyncAllOnClick != null)
                            {
                                SyncAllOnClick(this, new System.EventArgs());
                            }

                            origItem.Release();

                            // Log the engagement gesture.
                            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.SearchFromPane));

                            // When there is no folder URL, currentLocation stays null and the view
                            // model gets no current location, only the list of root locations.
                            LiteSite currentLocation = null;

                            if (!String.IsNullOrEmpty(currentWebUrl))
                            {
                                currentLocation = new LiteSite { ServiceUrl = webUrl, LocationUrl = currentWebUrl, DisplayName = displayName, ItemId = id, Type = hostAddin };
                            }

                            // Initialize the Search view model.
                            SearchViewModel searchViewModel = new SearchViewModel(SearchActionContext.taskpane, currentWebUrl, GetListOfSearchLocationOptions(), currentLocation);
                            SearchPane searchPane = new SearchPane(SearchActionContext.taskpane)
                            {
                                DataContext = searchViewModel,
                                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                            };
                            // ShowDialog blocks until the pane closes, so the view model is
                            // disposed only after the user is done with it.
                            searchPane.ShowDialog();
                            searchViewModel.Dispose();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception from the lookups, the URL building or the dialog is logged here,
                // and the click returns.
                LoggingManager.Instance.Error(e, "Failed to obtain an entry id for the current folder to view in browser.");
            }
        }

        /// <summary>
        /// Collects one LiteSite per distinct display name, taken from root content items whose
        /// Sync facet is a folder that can never be uploaded to; these become the search location
        /// choices.
        /// </summary>
        private List<LiteSite> GetListOfSearchLocationOptions()
        {
            List<LiteSite> siteList = new List<LiteSite>();
            foreach (IContentItem contentItem in ContentManager.Instance.Items.Where(contentItem => contentItem.IsRoot))
            {
                if (contentItem.Contains(StorageTypes.Sync))
                {
                    ISyncEngineItem origItem = contentItem[StorageTypes.Sync] as ISyncEngineItem;
                    ITItem fieldItem = origItem.StoreItem;

                    if ( origItem != null && fieldItem != null && origItem.IsFolder && !origItem.EverCanUploadTo)
                    {
                        IItem syncItem = ((TItem)fieldItem).Field;
                        if (syncItem != null)
                        {
                            // Example: PathList ["Docs"] with Name "Docs" stays "Docs", while
                            // ["Box","Team"] with Name "Reports" becomes "Box > Team > Reports".
                            string displayName = string.Join(" > ", contentItem.PathList);
                            if (contentItem.Name != displayName)
                            {
                                displayName += " > " + contentItem.Name;
                            }
                            // When display names repeat, the first item in ContentManager order is
                            // kept.
                            if (!siteList.Any(x => x.DisplayName == displayName))
                            {
                                string folderUrl = string.Empty;
                                // Here the provider name must equal "Dropbox" exactly; such
                                // folders get the fixed site URL, while other providers get a
                                // per-folder page from HermesManager.
                                if (syncItem.getAccount().getProvider().getDisplayName().std_str() == "Dropbox")
                                {
                                    folderUrl = "http://www.dropbox.com";
                                }
                                else
                                {
                                    folderUrl = HermesManager.Instance.GetFolderWebPageUrl(syncItem);
                                }
                                LiteSite litesite = new LiteSite();
                                litesite.DisplayName = displayName;
                                // These entries use one URL for both LocationUrl and ServiceUrl,
                                // unlike the current-folder LiteSite built in
                                // SearchHostContextClick.
                                litesite.LocationUrl = folderUrl;
                                litesite.ServiceUrl = folderUrl;
                                litesite.Type = syncItem.getAccount().getProvider().getDisplayName().std_str();
                                litesite.ItemId = syncItem.getId();
                                siteList.Add(litesite);
                            }
                        }
                    }
                    // Release runs for every Sync item visited, whether or not it was added to the
                    // list.
                    origItem.Release();
                }
            }
            return siteList;
        }


        /// <summary>
        /// Publishes the clicked folder through UploadManager. An unknown EntryID returns at once,
        /// and the publish gesture is logged only when UploadFolder returns true; there is no catch
        /// here, so exceptions leave the handler.
        /// </summary>
        public void AddNewFolderContextClick(
            IRibbonControl control)
        {
            dynamic id = ((dynamic)control.Context).EntryID;
            if (!ContentManager.Instance.Contains(id)) return;
            var citem = ContentManager.Instance[id] as IContentItem;
            var success = UploadManager.Instance.UploadFolder(citem);
            if (success)
            {
                LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.PSTFolderPublish));
            }
        }
    
        /// <summary>
        /// Takes the active explorer's current folder and passes its EntryID to ChangeViewClick,
        /// the same path that ChangeViewRibbonClick takes.
        /// </summary>
        public void ViewInBrowserRibbonClick(IRibbonControl control)
        {
            try {
                // The cast to Folder throws when CurrentFolder is not a Folder, and the catch
                // below logs that.
                string id = ((Folder)HostAddIn.ActiveExplorer.CurrentFolder).EntryID;
                ChangeViewClick(id);
            } 
            catch(System.Exception e )
            {
                LoggingManager.Instance.Error(e, "Failed to obtain an entry id for the current folder to view in browser.");
            }
        }

        public void ViewInBrowserContextClick(IRibbonControl control)
        {
            try
            {
                dynamic id = ((dynamic)control.Context).EntryID;
                // The dynamic EntryID is passed unchanged to ViewInBrowserClick; errors from
                // reading it or from that call are logged below.
                ViewInBrowserClick(id);
            }
            catch (System.Exception e)
            {
                LoggingManager.Instance.Error(e, "Failed to obtain an entry id for the context menu click.");
            }
        }

        public void ChangeViewRibbonClick(IRibbonControl control)
        {
            try
            {
                string id = ((Folder)HostAddIn.ActiveExplorer.CurrentFolder).EntryID;
                ChangeViewClick(id);
            }
            catch (System.Exception e)
            {
                LoggingManager.Instance.Error(e, "Failed to obtain an entry id for the current folder to view in browser.");
            }
        }

        /// <summary>
        /// Switches a PST folder between its home page and normal folder view. Items without a Pst
        /// facet are ignored, and folders with AlwaysShowHomePage set are left unchanged.
        /// </summary>
        private void ChangeViewClick(string entryID)
        {
            try {
                IContentItem citem = ContentManager.Instance.GetUnresolved(entryID);
                if (citem != null )
                {
                    if (citem.Contains(StorageTypes.Pst))
                    {
                        var folder = citem[StorageTypes.Pst] as IPSTFolder;
                        if (!folder.AlwaysShowHomePage)
                        {
                            // The flag is flipped first, so the gesture below follows the new
                            // state: turning the home page on logs DeactivateHomePage, and turning
                            // it off logs ChangeToFolderView.
                            folder.ShowHomePage = !folder.ShowHomePage;
                            if (folder.ShowHomePage)
                            {
                                LoggingManager.Instance.Gesture(new Gesture(Gesture.AdminGesture.DeactivateHomePage));
                            }
                            else
                            {
                                LoggingManager.Instance.Gesture(new Gesture(Gesture.UserGesture.ChangeToFolderView));
                            }
                            // The folder view is refreshed only when the flag was actually
                            // changed.
                            folder.RefreshFolderView(true);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingManager.Instance.Error(e, "Failed to instantiate a View In Browser from PST right click.");
            }
        }
    }
}
