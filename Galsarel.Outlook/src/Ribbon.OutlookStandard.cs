/*
 * Right-click callbacks on the ribbon look up a content item by its Outlook entry ID through the
 * shared ContentManager singleton and turn it into a sync or refresh request. Each handler takes
 * the item's sync engine entry and reads its store item. If there is a store item, the handler
 * raises one of the class's events with a SyncEventArgs, and then releases the engine entry.
 * Exceptions are logged and swallowed, so a failed click never reaches Outlook.
 */
using System;
using Galsarel.General.Interfaces.Enums;
using Galsarel.Hermes;
using Galsarel.Hermes.Interfaces;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.Transfers;
using Galsarel.Outlook.UI;
using Microsoft.Office.Core;
using System.Windows;
using System.Windows.Forms;
using Galsarel.Notifications.Interfaces;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.Notifications;
using Office = Microsoft.Office.Core;
using System.IO.Compression;

namespace Galsarel.Outlook
{
    public partial class Ribbon
    {
        /// <summary>
        /// A null control means the call did not come from a context menu, so the folder shown in
        /// the active explorer is used instead.
        /// </summary>
        public void RefreshContents(IRibbonControl control)
        {
            // While any site removal is pending, the action is refused: an error pane is shown and
            // the method returns before any item lookup.
            if (ContentManager.Instance.PendingRemovedSites.Count > 0)
            {
                var tile = Dialogs.FeatureUnavailableDialog();
                NotificationManager.Instance.ShowPaneWithTile(PaneType.ErrorPane, tile);
                return;
            }
            try
            {
                var id = control == null ? HostAddIn.ActiveExplorer.CurrentFolder.EntryID : control.Context.EntryID;
                var item = ContentManager.Instance[id];
                if (item != null)
                {
                    // Unlike the sync handlers, this one reads the SyncEngine storage slot and
                    // does not check that the item contains it first.
                    var engineItem = item[StorageTypes.SyncEngine] as ISyncEngineItem;
                    var syncItem = engineItem.StoreItem;
                    if (syncItem != null)
                    {
                        var field = syncItem.Field;
                        var args = new SyncEventArgs
                        {
                            SyncEntity = field
                        };
                        // The event is raised only when a handler is subscribed; with no
                        // subscriber the click does nothing beyond the lookup and release.
                        if (RefreshContentsOnClick != null)
                            RefreshContentsOnClick(this, args);
                    }
                    // Release runs whether or not there was a store item, but an exception
                    // before it skips the release.
                    engineItem.Release();
                }
            }
            catch (Exception exception)
            {
                LoggingManager.Instance.Error(exception, "Failed to instantiate a refresh of content from PST right click.");
            }
        }

        /// <summary>
        /// Has no pending-removal guard and no fallback for a null control, so a null control
        /// throws inside the try and is only logged.
        /// </summary>
        public void SyncClickAccount(IRibbonControl control)
        {
            try
            {
                var id = control.Context.EntryID;
                var item = ContentManager.Instance[id];
                if (item != null && item.Contains(StorageTypes.Hermes))
                {
                    var engineItem = item[StorageTypes.Hermes] as ISyncEngineItem;
                    var syncItem = engineItem.StoreItem;
                    if (syncItem != null)
                    {
                        // The event carries the account that owns the field, not the field itself,
                        // so subscribers sync at account level.
                        var account = syncItem.Field.getAccount();
                        var args = new SyncEventArgs
                        {
                            SyncEntity = account
                        };
                        if (SyncAccountOnClick != null)
                            SyncAccountOnClick(this, args);
                    }
                    engineItem.Release();
                }
            }
            catch (Exception exception)
            {
                LoggingManager.Instance.Error(exception, "Failed to instantiate an account sync from PST right click.");
            }
        }

        public void SyncClickItem(IRibbonControl control)
        {
            if (ContentManager.Instance.PendingRemovedSites.Count > 0)
            {
                var tile = Dialogs.FeatureUnavailableDialog();
                NotificationManager.Instance.ShowPaneWithTile(PaneType.ErrorPane, tile);
                return;
            }
            try
            {
                var id = control == null ? HostAddIn.ActiveExplorer.CurrentFolder.EntryID : control.Context.EntryID;
                var item = ContentManager.Instance[id];
                if (item != null && item.Contains(StorageTypes.Hermes))
                {
                    var engineItem = item[StorageTypes.Hermes] as ISyncEngineItem;
                    var syncItem = engineItem.StoreItem;
                    // With a store item, that item's field is synced; without one, SyncAllOnClick
                    // is raised with plain EventArgs instead.
                    if (syncItem != null)
                    {
                        var field = syncItem.Field;

                        // For a root item, the deferred login is resumed before the sync event is
                        // raised, so handlers run after that call.
                        if (item.IsRoot)
                        {
                            HermesManager.Instance.UndeferLogin(item);
                        }

                        var args = new SyncEventArgs
                        {
                            SyncEntity = field
                        };
                        if (SyncItemOnClick != null)
                            SyncItemOnClick(this, args);
                    }
                    else if (SyncAllOnClick != null)
                        SyncAllOnClick(this, new EventArgs());

                    engineItem.Release();
                }
            }
            catch (Exception exception)
            {
                // Logged and swallowed like the other handlers; an exception before Release leaves
                // the engine entry unreleased.
                LoggingManager.Instance.Error(exception, "Failed to instantiate an item sync from PST right click.");
            }
        }
    }
}
