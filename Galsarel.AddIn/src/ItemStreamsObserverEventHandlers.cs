/*
 * Mirrors item streams reported by the Hermes observer into ContentManager as collaboration
 * folders, and adds the locations inside each stream as link folders under them. Connect and
 * Disconnect attach and detach the same 21 handlers. Most handlers only write a debug line. The
 * handlers that change content read their data from the event arguments straight away, then queue
 * the real work on SyncEngineManager's sequential queue. Stream content ids are the stream id plus
 * a fixed offset, while a location's target item is looked up by its own id. Locations whose
 * target item is not loaded yet are parked in ContentManager.UnlinkedStreamItems.
 */
using System;
using Galsarel.Diagnostics.Client;
using ZenvoLin;
using Galsarel.General;
using Galsarel.General.Content;
using Galsarel.General.Content.Attributes;
using Galsarel.General.Interfaces;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.Interfaces;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using System.Collections.Generic;
using Galsarel.General.Configuration;
using Galsarel.General.Resources;
using Galsarel.General.Interfaces.Enums;

namespace Galsarel.AddIn
{
    /// <summary>
    /// A stream with id 7 is stored under content id 500000007. This keeps stream ids apart from
    /// the plain item ids that AddLink uses. Every handler that touches ContentManager must add
    /// _streamIdRegionOffset itself; DisplayNameCancelNotification talks to the stream manager and
    /// uses the raw id.
    /// </summary>
    public class ItemStreamsObserverEventHandlers : ObserverEventHandlers
    {
        // just a random, off number
        private static int _streamIdRegionOffset = 500000000;

        #region Register/Unregister
        /// <summary>
        /// Calling Connect twice without Disconnect subscribes each handler twice, so every event
        /// would then run its handler twice.
        /// </summary>
        public override void Connect()
        {
            HermesManager.Instance.ItemStreamsObserver.AddErrorNotification += ItemStreamsObserver_AddErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.AddNotification += ItemStreamsObserver_AddNotification;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameChallenge += ItemStreamsObserver_DisplayNameChallenge;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameErrorNotification += ItemStreamsObserver_DisplayNameErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameNotification += ItemStreamsObserver_DisplayNameNotification;
            HermesManager.Instance.ItemStreamsObserver.GetNotification += ItemStreamsObserver_GetNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationAddErrorNotification += ItemStreamsObserver_LocationAddErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationRemoveErrorNotification += ItemStreamsObserver_LocationRemoveErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsAddedNotification += ItemStreamsObserver_LocationsAddedNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsGetNotification += ItemStreamsObserver_LocationsGetNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsRemovedNotification += ItemStreamsObserver_LocationsRemovedNotification;
            HermesManager.Instance.ItemStreamsObserver.RemoveErrorNotification += ItemStreamsObserver_RemoveErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.RemoveNotification += ItemStreamsObserver_RemoveNotification;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameCancelNotification += ItemStreamsObserver_DisplayNameCancelNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsUpdatedNotification += ItemStreamsObserver_LocationsUpdatedNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSelectableViewsNotification += ItemStreamsObserver_LocationSelectableViewsNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSelectedViewsNotification += ItemStreamsObserver_LocationSelectedViewsNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSettingsNotification += ItemStreamsObserver_LocationSettingsNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSetViewsCancelNotification += ItemStreamsObserver_LocationSetViewsCancelNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSetViewsChallenge += ItemStreamsObserver_LocationSetViewsChallenge;
            HermesManager.Instance.ItemStreamsObserver.LocationSetViewsErrorNotification += ItemStreamsObserver_LocationSetViewsErrorNotification;
        }

        /// <summary>
        /// Removes exactly the handlers that Connect adds, in the same order; removing a handler
        /// that was never attached does nothing for a C# event.
        /// </summary>
        public override void Disconnect()
        {
            HermesManager.Instance.ItemStreamsObserver.AddErrorNotification -= ItemStreamsObserver_AddErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.AddNotification -= ItemStreamsObserver_AddNotification;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameChallenge -= ItemStreamsObserver_DisplayNameChallenge;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameErrorNotification -= ItemStreamsObserver_DisplayNameErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameNotification -= ItemStreamsObserver_DisplayNameNotification;
            HermesManager.Instance.ItemStreamsObserver.GetNotification -= ItemStreamsObserver_GetNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationAddErrorNotification -= ItemStreamsObserver_LocationAddErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationRemoveErrorNotification -= ItemStreamsObserver_LocationRemoveErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsAddedNotification -= ItemStreamsObserver_LocationsAddedNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsGetNotification -= ItemStreamsObserver_LocationsGetNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsRemovedNotification -= ItemStreamsObserver_LocationsRemovedNotification;
            HermesManager.Instance.ItemStreamsObserver.RemoveErrorNotification -= ItemStreamsObserver_RemoveErrorNotification;
            HermesManager.Instance.ItemStreamsObserver.RemoveNotification -= ItemStreamsObserver_RemoveNotification;
            HermesManager.Instance.ItemStreamsObserver.DisplayNameCancelNotification -= ItemStreamsObserver_DisplayNameCancelNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationsUpdatedNotification -= ItemStreamsObserver_LocationsUpdatedNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSelectableViewsNotification -= ItemStreamsObserver_LocationSelectableViewsNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSelectedViewsNotification -= ItemStreamsObserver_LocationSelectedViewsNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSettingsNotification -= ItemStreamsObserver_LocationSettingsNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSetViewsCancelNotification -= ItemStreamsObserver_LocationSetViewsCancelNotification;
            HermesManager.Instance.ItemStreamsObserver.LocationSetViewsChallenge -= ItemStreamsObserver_LocationSetViewsChallenge;
            HermesManager.Instance.ItemStreamsObserver.LocationSetViewsErrorNotification -= ItemStreamsObserver_LocationSetViewsErrorNotification;
        }
        #endregion Register/Unregister

        #region Handlers
        /// <summary>
        /// Only logs a fixed message; nothing in the notification is read and no content is
        /// changed.
        /// </summary>
        private void ItemStreamsObserver_RemoveErrorNotification(object sender, IItemStreamRemoveErrorNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_RemoveErrorNotification");
        }

        private void ItemStreamsObserver_AddErrorNotification(object sender, IItemStreamAddErrorNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_AddErrorNotification");
        }

        /// <summary>
        /// Returns the owner's display name, or an empty string when HermesManager finds no owner.
        /// isLocal is always set by the HermesManager call, even when the owner is null.
        /// </summary>
        private string GetStreamOwner(IItemStream stream, out bool isLocal)
        {
            string result = string.Empty;
            var owner = HermesManager.Instance.GetStreamOwner(stream, out isLocal);
            if(owner != null)
            {
                result = owner.getDisplayName().std_str();
            }

            return result;
        }

        /// <summary>
        /// Runs on the sequential queue for both the Get and the Add notification. It builds one
        /// content item per new stream, holding a StreamAttribute, a SyncEngineItem and a
        /// PSTFolder, then asks the stream for all its locations.
        /// </summary>
        private void LoadStreams(IItemStream_List streams)
        {
            // The collaboration list item is the parent of every stream folder; if it is not
            // loaded, the whole batch is dropped without logging.
            IContentItem cf = ContentManager.Instance[FixedContentIDs.CollaborationList];
            if (cf != null)
            {
                foreach (var currentStream in streams)
                {
                    int currentStreamId = currentStream.getId();
                    int newStreamId = _streamIdRegionOffset + currentStreamId;
                    // The Contains check makes repeated Get and Add notifications harmless: a
                    // stream already mirrored under its offset id is skipped. The default stream
                    // is never mirrored.
                    if (!ContentManager.Instance.Contains(newStreamId) && !currentStream.isDefaultStream())
                    {
                        var displayName = CheckName(currentStream.getDisplayName().std_str());

                        bool isLocal;
                        var owner = GetStreamOwner(currentStream, out isLocal);
                        if (!string.IsNullOrEmpty(owner))
                        {
                            // With owner X and stream name Y, the folder is named "[X] Y"; with no
                            // owner the plain checked name is used.
                            displayName = string.Format("[{0}] {1}", owner, displayName);
                        }

                        ContentItem contentItem = new ContentItem()
                        {
                            Name = displayName,
                            ParentID = cf.ID,
                            IsInvisible = false
                        };

                        // all attributes need an attribute that specifies its id in the installed
                        // store
                        lock (contentItem.Attributes)
                        {
                            // The attribute keeps both the raw stream id and the offset id.
                            // CreateItemStreamLocationLink finds a stream item by this attribute
                            // type together with the SyncEngine StoreItemID, so both must be
                            // present for links to attach.
                            contentItem.Attributes.Add(new StreamAttribute { SyncEngineID = currentStreamId, InternalID = newStreamId, Name = displayName, IsLocal = isLocal });
                        }

                        // each storage kind will consist of some fundamental item
                        SyncEngineItem store = new SyncEngineItem();
                        store.Name = displayName;
                        // StoreItemID must be the offset id. The removal handler and
                        // CreateItemStreamLocationLink both compare against _streamIdRegionOffset
                        // plus the stream id.
                        store.StoreItemID = newStreamId;
                        store.StoreParentID = FixedContentIDs.CollaborationList;
                        store.IsStream = true;
                        string s = store.BaseImageID;

                        // add them to the store
                        lock (contentItem.Storages)
                        {
                            contentItem.Add(store);
                        }

                        PSTFolder pstFolder = new PSTFolder();
                        pstFolder.Name = displayName;
                        // The new folder sits under the collaboration list's own PST folder, so
                        // this indexer needs the list item to carry PST storage.
                        pstFolder.StoreParentID = cf[StorageTypes.PST].StoreItemID;
                        // Each stream folder shows the favourites home page read from local
                        // settings, and always shows it.
                        pstFolder.HomePage = LocalSettings.Value<string>(FixedSettingKeys.FavoritesHomePage);
                        pstFolder.ShowHomePage = true;
                        pstFolder.AlwaysShowHomePage = true;

                        // add them to the store
                        lock (contentItem.Storages)
                        {
                            contentItem.Add(pstFolder);
                        }

                        // Added only after its attribute and both storages are attached, so it is
                        // complete when it first appears in ContentManager.
                        ContentManager.Instance.Add(contentItem);

                        // get all links for this stream since they may not have all been sent through subsequent events
                        currentStream.getAllLocations();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stream list now, on the event thread, and loads it later on the sequential
        /// queue. The load is skipped if Hermes is shutting down when the task runs.
        /// </summary>
        private void ItemStreamsObserver_GetNotification(object sender, IItemStreamsGetNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_GetNotification");

            var streams = e.getStreams();

            // add these streams to the query queue
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => { if (HermesManager.Instance.IsShuttingDown) return; LoadStreams(streams); });
        }

        private void ItemStreamsObserver_RemoveNotification(object sender, IItemStreamsRemovedNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_RemoveNotification");

            // The id list is read before queuing, so the task works from the ids this notification
            // carried.
            Int_List streamsToRemove = e.getStreamIds();

            // add these streams to the query queue
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() =>
            {
                foreach (var streamId in streamsToRemove)
                {
                    // Raw id 7 becomes 500000007. Ids that were never mirrored, or were already
                    // removed, are skipped.
                    int streamID = _streamIdRegionOffset + streamId;
                    if (!ContentManager.Instance.Contains(streamID))
                    {
                        continue;
                    }
                    else
                    {

                        // Finds the item whose SyncEngine storage carries the offset id, meaning
                        // the store built in LoadStreams, and removes it by that item's own ID.
                        var contentItem = ContentManager.Instance.Items.Find((ci) =>
                        {
                            return ci.Contains(StorageTypes.SyncEngine) && (int)ci[StorageTypes.SyncEngine].StoreItemID == streamID;
                        });
                        ContentManager.Instance.Remove(contentItem.ID);
                    }
                }
            });
        }

        /// <summary>
        /// Only logs; the challenge is not answered here.
        /// </summary>
        private void ItemStreamsObserver_DisplayNameChallenge(object sender, IItemStreamDisplayNameChallengeMessage e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_DisplayNameChallenge");
        }

        /// <summary>
        /// Renames a mirrored stream. The id and name are read on the event thread; the content
        /// changes run on the queue.
        /// </summary>
        private void ItemStreamsObserver_DisplayNameNotification(object sender, IItemStreamDisplayNameNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_DisplayNameNotification");

            // Adds the offset here, so the queued task works entirely in content id space.
            int streamId = e.getStream().getId() + _streamIdRegionOffset;
            // The owner prefix that LoadStreams adds is not applied here, so after a rename the
            // folder shows only the checked display name.
            var displayName = CheckName(e.getDisplayName().std_str());
            
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() =>
            {
                if (HermesManager.Instance.IsShuttingDown) return;

                if (ContentManager.Instance.Contains(streamId))
                {
                    var item = ContentManager.Instance[streamId];
                    
                    // Items without PST storage are left untouched, including their attribute
                    // name.
                    if (item != null && item.Contains(StorageTypes.PST))
                    {
                        // The attribute name is kept in step with the folder name when a stream
                        // attribute exists.
                        if (item.Attributes.ContainsType(AttributeTypes.Stream))
                        {
                            item.Attributes[AttributeTypes.Stream].Name = displayName;

                        }
                        item[StorageTypes.PST].Name = displayName;
                        item.Name = displayName;
                        //This is done to trigger the change event so export menu
                        //will show display name of latest update to the collaboration
                        ContentManager.Instance[streamId] = item;

                    }
                }
            });
        }

        /// <summary>
        /// Takes the same path as GetNotification: it captures the streams now and runs LoadStreams
        /// on the queue unless Hermes is shutting down.
        /// </summary>
        private void ItemStreamsObserver_AddNotification(object sender, IItemStreamsAddedNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_AddNotification");

            var streams = e.getStreams();

            // add these streams to the query queue
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => { if (HermesManager.Instance.IsShuttingDown) return; LoadStreams(streams); });
        }

        /// <summary>
        /// Links each newly added location into its stream's folder. Before linking, it switches
        /// off taking metadata offline for every location that supports that setting.
        /// </summary>
        private void ItemStreamsObserver_LocationsAddedNotification(object sender, IItemStreamLocationsAddedNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationsAddedNotification");

            IItemStream stream = e.getStream();
            ILocation_List locList = e.getAddedLocations();

            // Add these links to the query queue
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() =>
            {
                // One try covers the whole loop, so an exception on one location skips the rest of
                // this batch; it is only logged.
                try
                {
                    var streamName = stream.getDisplayName().std_str();

                    foreach (ILocation loc in locList)
                    {
                        var takeMetadataOfflineSupport = HermesManager.Instance.BehaviorConsultant.supportsCanTakeMetadataOffline(loc);

                        // first says whether the capability is supported, and second is the object
                        // that changes it. Both must hold before the setter is called.
                        if (takeMetadataOfflineSupport.first && takeMetadataOfflineSupport.second != null)
                        {
                            // NOTE: SyncEngine default values for this setting are wrong, so force the value to false
                            takeMetadataOfflineSupport.second.setTakeMetadataOffline(false);
                        }

                        // Linking happens after the offline flag is set, within the same
                        // location's step.
                        AddLink(stream, loc);
                    }
                }
                catch (Exception e1)
                {
                    LoggingManager.Instance.Error(e1, "Error marking sites added to a stream as NOT offline.");
                }
            });
        }

        /// <summary>
        /// The target content id is the location item's own id, with no offset. If that item is
        /// loaded, the link is created now. Otherwise the pair is recorded as
        /// UnlinkedStreamItems[item id][offset stream id] = location id.
        /// </summary>
        private void AddLink(IItemStream stream, ILocation loc)
        {
            var item = loc.getItem();
            var location = CheckName(item.getDisplayName().std_str());
            int objId = item.getId();

            // Locking the shared dictionary keeps the loaded check and the parking steps together,
            // against other code that locks the same object.
            lock (ContentManager.Instance.UnlinkedStreamItems)
            {
                if (ContentManager.Instance.Contains(objId))
                {
                    IContentItem targetItem = ContentManager.Instance[objId];
                    if (targetItem != null)
                    {
                        CreateItemStreamLocationLink(stream.getId() + _streamIdRegionOffset, loc.getId(), targetItem);
                    }
                }
                else
                {
                    // A missing inner dictionary is created on first use for an item.
                    if (!ContentManager.Instance.UnlinkedStreamItems.ContainsKey(objId))
                    {
                        ContentManager.Instance.UnlinkedStreamItems.Add(objId, new Dictionary<int, int>());
                    }

                    // Only the first location recorded for a given item and stream is kept; later
                    // ones for the same pair are ignored.
                    if (!ContentManager.Instance.UnlinkedStreamItems[objId].ContainsKey(stream.getId() + _streamIdRegionOffset))
                    {
                        ContentManager.Instance.UnlinkedStreamItems[objId].Add(stream.getId() + _streamIdRegionOffset, loc.getId());
                    }
                }
            }
        }


        /// <summary>
        /// Public and static, taking the stream's offset id. The linked item must carry both PST
        /// and SyncEngine storage, or an exception naming it is thrown. If no stream item matches,
        /// or the target cannot have children, nothing is added.
        /// </summary>
        public static void CreateItemStreamLocationLink(int streamId, int locID, IContentItem link)
        {
            if (!link.Contains(StorageTypes.PST))
            {
                throw new Exception(string.Format("Link missing linked-to PSTFolder {0}", link.Name));
            }
            IPSTFolder pstItem = link[StorageTypes.PST] as IPSTFolder;

            if (!link.Contains(StorageTypes.SyncEngine))
            {
                throw new Exception(string.Format("Link missing linked-to SyncEngineItem {0}", link.Name));
            }
            ISyncEngineItem item = link[StorageTypes.SyncEngine] as ISyncEngineItem;

            // get the stream (locations object) for this link
            IContentItem streamBase = ContentManager.Instance.Items.Find((c) =>
            {
                // Matches only items that carry a stream attribute and whose SyncEngine
                // StoreItemID equals the offset id, which is how LoadStreams builds stream items.
                return (c.Attributes.ContainsType(AttributeTypes.Stream) && c.Contains(StorageTypes.SyncEngine) && (int)c[StorageTypes.SyncEngine].StoreItemID == streamId);
            });
            if (streamBase != null)
            {
                var streamFolder = streamBase[StorageTypes.PST];
                var canHaveChildren = HermesManager.Instance.BehaviorConsultant.supportsCanHaveChildren(item.StoreItem.Field);
                // The SyncEngine item is released right after its field is passed to the
                // capability check and is not used again. This happens only when a stream item was
                // found.
                item.Release();
                if (canHaveChildren.first && canHaveChildren.second != null)
                {
                    // The link item is a child of the stream item, and its folder sits under the
                    // stream's PST folder.
                    ContentItem itemLinkContent = new ContentItem() { Name = link.Name, ParentID = streamBase.ID };
                    PSTFolder linkFolder = new PSTFolder();
                    linkFolder.Name = link.Name;
                    linkFolder.Prefix = AppStrings.SelectByWindowsVersion(Strings.Prefix_Link);
                    // The link folder copies the target folder's home page settings.
                    linkFolder.HomePage = pstItem.HomePage;
                    linkFolder.ShowHomePage = pstItem.ShowHomePage;
                    linkFolder.ParentID = streamBase.ID;
                    linkFolder.StoreParentID = streamFolder.StoreItemID;
                    itemLinkContent.Add(linkFolder);

                    // LinkID points at the target item, and LocationID is what
                    // LocationsRemovedNotification matches on when it deletes links.
                    LinkAttribute linkAttr = new LinkAttribute() { LinkID = link.ID, LocationID = locID, ParentID = streamBase.ID };

                    lock (itemLinkContent.Attributes)
                    {
                        itemLinkContent.Attributes.Add(linkAttr);
                    }
                    ContentManager.Instance.Add(itemLinkContent);
                }


            }
        }

        /// <summary>
        /// Removes link items for the removed locations and clears each id from
        /// ContentManager.PendingRemovedLocations.
        /// </summary>
        private void ItemStreamsObserver_LocationsRemovedNotification(object sender, IItemStreamLocationsRemovedNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationsRemovedNotification");

            // The list of link items is a snapshot taken on the event thread when the notification
            // arrives. Links added to ContentManager after that point are not seen by the queued
            // task.
            List<IContentItem> links = ContentManager.Instance.Items.FindAll((c) => { return c.Attributes.ContainsType(AttributeTypes.Link); });

            Int_List locationIds = e.getRemovedLocationIds();

            // queue these links for removal
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing
            (() =>
            {
                if (HermesManager.Instance.IsShuttingDown) return;

                foreach (int locID in locationIds)
                {
                    // One location may back several links, for example in different streams, and
                    // every matching link is removed.
                    foreach (IContentItem link in links.FindAll(link => (link.Attributes[AttributeTypes.Link] as LinkAttribute).LocationID == locID))
                    {
                        ContentManager.Instance.Remove(link);
                    }

                    // Every removed id is expected to be pending already. When it is not, an error
                    // is logged but the links found are still removed.
                    if (!ContentManager.Instance.PendingRemovedLocations.Remove(locID))
                    {
                        LoggingManager.Instance.Error("Could not match removed location from notification with location ID {0} with a pending removed location", locID);
                    }
                }
            });
        }

        /// <summary>
        /// Handles the reply to a request for all locations, such as the one LoadStreams makes. It
        /// links each location with AddLink, skipping the batch if Hermes is shutting down.
        /// </summary>
        private void ItemStreamsObserver_LocationsGetNotification(object sender, IItemStreamLocationsGetNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationsGetNotification");

            var stream = e.getStream();
            var streamName = stream.getDisplayName().std_str();
            var locations = e.getLocations();

            // Add these links to the query queue
            SyncEngineManager.Instance.QueueTaskForSequentialProcessing(() => { if (HermesManager.Instance.IsShuttingDown) return; 
            // There is no try here, so an exception in AddLink ends the remaining locations of
            // this batch.
            foreach (ILocation loc in locations)
            {
                AddLink(stream, loc);
            } });
        }

        /// <summary>
        /// Only logs a fixed message.
        /// </summary>
        private void ItemStreamsObserver_LocationAddErrorNotification(object sender, IItemStreamLocationAddErrorNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationAddErrorNotification");
        }

        /// <summary>
        /// Only the fixed handler name reaches the log.
        /// </summary>
        private void ItemStreamsObserver_LocationRemoveErrorNotification(object sender, IItemStreamLocationRemoveErrorNotification e)
        {
            var streamName = e.getStream().getDisplayName().std_str();
            var streamId = e.getStream().getId();
            var error = e.getErrorMessage().std_str();

            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationRemoveErrorNotification");
        }

        /// <summary>
        /// Only logs; the failed rename leaves the content unchanged.
        /// </summary>
        private void ItemStreamsObserver_DisplayNameErrorNotification(object sender, IItemStreamDisplayNameErrorNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_DisplayNameErrorNotification");
        }

        /// <summary>
        /// Runs directly on the event thread, not on the queue. It asks the stream manager to
        /// remove the stream named in the notification, using the raw stream id, since this is a
        /// Hermes call and not a ContentManager lookup.
        /// </summary>
        private void ItemStreamsObserver_DisplayNameCancelNotification(object sender, IItemStreamDisplayNameCancelNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_DisplayNameCancelNotification");

            int streamId = e.getStream().getId();

            var removeStreamsSupport = HermesManager.Instance.Hermes.getStreamManager().supportsCanRemoveItemStreams();

            // Removal is only requested when the capability pair exists, is supported and carries
            // its object.
            if (removeStreamsSupport != null && removeStreamsSupport.first && removeStreamsSupport.second != null)
            {
                // A null operation means the stream cannot be removed, and nothing else is done.
                IntHandleRemovalOperation op = removeStreamsSupport.second.canRemove(streamId);
                if (op != null)
                {
                    // The single operation is wrapped in a one-element list because remove takes a
                    // list.
                    IntHandleRemovalOperation_List streamsToRemove = new IntHandleRemovalOperation_List();
                    streamsToRemove.Add(op);
                    removeStreamsSupport.second.remove(streamsToRemove);
                }
            }
        }

        /// <summary>
        /// Only logs; updated locations do not change existing link items.
        /// </summary>
        private void ItemStreamsObserver_LocationsUpdatedNotification(object sender, IItemStreamLocationsUpdatedNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationsUpdatedNotification");
        }

        /// <summary>
        /// The set-views handlers from here down only log and change no content.
        /// </summary>
        private void ItemStreamsObserver_LocationSetViewsErrorNotification(object sender, ILocationSetViewsErrorNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationSetViewsErrorNotification");
        }

        private void ItemStreamsObserver_LocationSetViewsChallenge(object sender, ILocationSetViewsChallengeMessage e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationSetViewsChallenge");
        }

        private void ItemStreamsObserver_LocationSetViewsCancelNotification(object sender, ILocationSetViewsCancelNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationSetViewsCancelNotification");
        }

        /// <summary>
        /// Only logs; location settings are not stored here.
        /// </summary>
        private void ItemStreamsObserver_LocationSettingsNotification(object sender, ILocationSettingsNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationSettingsNotification");
        }

        private void ItemStreamsObserver_LocationSelectedViewsNotification(object sender, ILocationSelectedViewsNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationSelectedViewsNotification");
        }

        private void ItemStreamsObserver_LocationSelectableViewsNotification(object sender, ILocationSelectableViewsNotification e)
        {
            LoggingManager.Instance.Debug(DebugTags.CollaborationEvents, "ItemStreamsObserver_LocationSelectableViewsNotification");
        }
        #endregion Handlers
    }
}
