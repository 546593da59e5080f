/*
 * Marks the selected items, or the parent item when nothing is selected, as offline by adding
 * their locations to the stream named "Offline". Execute gets the stream and subscribes to its
 * first locations-get notification, and only then calls getAllLocations, so the subscriber is in
 * place before the request is made. The handler builds add operations for items not already in the
 * stream and subscribes to the first location-added notification. It then shows a toast, submits
 * the additions and raises completion. Each newly added location is then flagged offline and, when
 * network settings allow, synchronised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZenvoLin;
using ZenvoLin.Client;
using System.Reactive.Linq;
using Engage.ViewModels.Abstractions;

namespace Engage.ViewModels
{
    public class SetOfflineCommand : StreamCommand, ICommand
    {
        private static readonly string OFFLINE = "Offline";
        
        private readonly INetworkStatusProvider m_networkStatus;

        public SetOfflineCommand(IAppContext context,
                                 IItem parentItem,
                                 Func<IEnumerable<IItem>> getSelectedItems,
                                 INetworkStatusProvider networkStatus)
        : base(context, parentItem, getSelectedItems)
        {
            m_networkStatus = networkStatus;
        }

        public async void Execute(object parameter)
        {
            m_context.GetAnalyticsHandler().LogEvent("AddOfflineItem");

            // If there are no items selected, set parent item itself as offline.
            var selectedItems = m_getSelectedItems();
            // With no selection the list holds only the parent item; with three selected items it
            // holds those three.
            var itemsToAdd = (selectedItems.Count() > 0)? selectedItems.ToList() : new List<IItem> { m_parentItem };

            var stream = await GetNamedStream(OFFLINE, true);
            var behaviors = m_context.BehaviorConsultant;

            // We only actually care about the first time we get a get notification.
            m_streamObservable.Take<ILocationsGet>(1).Subscribe(
                delegate(ILocationsGet getNtf)
                {
                    // If the stream cannot take additions, nothing more happens: no toast, no add,
                    // and RaiseOnComplete is not called.
                    var supportsAdd = behaviors.supportsCanAddLocationsTo(stream);
                    if (supportsAdd.first && supportsAdd.second != null)
                    {
                        var locations = getNtf.Locations;
                        var locList = new LocationAddOperation_List();
                        itemsToAdd.ForEach(delegate(IItem item)
                                           {
                                               // Items are matched by id against the locations
                                               // already in the stream, so an item whose id is
                                               // already present is skipped and running the command
                                               // again does not add it twice.
                                               var itemId = item.getId();

                                               // If the item is already there, don't do anything.
                                               if (locations.All(loc => loc.getItem().getId() != itemId))
                                               {
                                                   var supportsLoc =
                                                       m_context.BehaviorConsultant.supportsCanBeLocation(item);
                                                   if (supportsLoc.first && supportsLoc.second != null)
                                                   {
                                                       var newLoc = supportsLoc.second.getLocation();
                                                       // Each operation comes from the stream's add
                                                       // behavior for the item's location. Items that
                                                       // cannot act as a location are left out and do not
                                                       // count toward the toast.
                                                       locList.Add(supportsAdd.second.canAdd(newLoc));
                                                   }
                                               }
                                           });

                        // This subscription is made before add is called further down, so the
                        // location-added notification for this batch has a listener. Only the
                        // first such notification is handled.
                        m_streamObservable.Take<ILocationAdded>(1).Subscribe(
                            delegate(ILocationAdded notification)
                            {
                                foreach (var newLoc in notification.Locations)
                                {
                                    // Mark the item as actually offline.
                                    m_context.BehaviorConsultant
                                        .supportsCanTakeOffline(newLoc.getItem()).second.setIsOffline(true);

                                    // If we're synchronizing and can sync, do so.
                                    var syncSupport = m_context.BehaviorConsultant.supportsCanItemSync(newLoc.getItem());
                                    if (ShouldSync() && syncSupport.first && syncSupport.second != null)
                                    {
                                        m_context.Hermes.getSyncManager().startItemSync(syncSupport.second);
                                    }
                                }
                            });

                        // Tell the user what happened.
                        if (locList.Any())
                        {
                            // The count is the number of queued add operations: two new items out
                            // of three selected gives "2 item(s) set offline".
                            m_context.ShowToast(string.Format("{0} item(s) set offline", locList.Count));
                        }
                        else
                        {
                            m_context.ShowToast("Selected offline items already exist");
                        }

                        // add is called even when the list is empty.
                        supportsAdd.second.add(locList);

                        RaiseOnComplete();
                    }
                });

            stream.getAllLocations();
        }

        /// <summary>
        /// Sync runs on WiFi, or on any connection when the WiFi-only setting is off. On a cellular
        /// connection with WiFi-only on, it returns false.
        /// </summary>
        private bool ShouldSync()
        {
            var syncOnlyOnWiFi = m_networkStatus.ShouldSyncOverWifiOnly();
            return m_networkStatus.IsWiFiConnected() || !syncOnlyOnWiFi;
        }
    }
}
