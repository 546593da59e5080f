using System;
using System.Linq;
using System.Reactive.Linq;
using System.Collections.Generic;
using ZenvoLin;
using ZenvoLin.Client;

namespace Engage.ViewModels
{
    /// <summary>
    /// Handles removing items from the Offline stream. 
    /// </summary>
    public class RemoveOfflineCommand : StreamCommand, System.Windows.Input.ICommand
    {
        private static readonly string OFFLINE = "Offline";

        /// <summary>
        /// Construct the RemoveOfflineCommand
        /// </summary>
        /// <param name="context">IAppContext</param>
        /// <param name="parentItem">IItem</param>
        /// <param name="getSelectedItems">Function</param>
        public RemoveOfflineCommand(IAppContext context, IItem parentItem, Func<IEnumerable<IItem>> getSelectedItems) : base(context, parentItem, getSelectedItems)
        {
        }

        /// <summary>
        /// Remove the selected items from the Offline stream
        /// </summary>
        public async void Execute(object parameter)
        {
            //log event
            m_context.GetAnalyticsHandler().LogEvent("RemoveOfflineItem");
            //get selected items
            IEnumerable<IItem> data = m_getSelectedItems();
            // The selection is read before the await, so it reflects the moment the command ran.
            var itemsToRemove = data.ToList();
            var removeOpsList = new IntHandleRemovalOperation_List();
            // Subscribe to observer for notifications
            var stream = await GetNamedStream(OFFLINE, true);
            // Maps location id to item for each location queued for removal, so the removed
            // notification can find the item to clean up.
            var items = new Dictionary<int, IItem>();
            var behaviors = m_context.BehaviorConsultant;
            // Need to take the first notification since Hermes issues a removed notification when an item is taken offline.
            m_streamObservable.Take<ILocationsGet>(1).Subscribe(
                (ILocationsGet getNtf) =>
                {
                    // When the stream does not support removal, nothing is removed and
                    // RaiseOnComplete is not raised.
                    var supportsRemove = behaviors.supportsCanRemoveLocationsFrom(stream);
                    if (supportsRemove.first && supportsRemove.second != null)
                    {
                        var locations = getNtf.Locations;
                        //loop over all items to delete them
                        itemsToRemove.ForEach((IItem item) =>
                        {
                            int itemId = item.getId();
                            // Only the first location matching an item is queued. Items with no
                            // location in the stream are skipped.
                            var matchingLocations = locations.Where((ILocation loc) => loc.getItem().getId() == itemId);
                            if (matchingLocations.Any())
                            {
                                var location = matchingLocations.First();
                                items.Add(location.getId(), location.getItem());
                                removeOpsList.Add(supportsRemove.second.canRemove(location));
                            }
                        });

                        //remove items at once
                        supportsRemove.second.remove(removeOpsList);
                        this.RaiseOnComplete();
                    }
                });
            // Handle the removed notification to remove the corresponding item from the sync manager.
            m_streamObservable.Subscribe(
                (ILocationRemoved remNotif) =>
                {
                    // Ids this command did not queue are ignored. For queued ones, the item's
                    // offline setting goes back to inherit before it is cleaned from the sync
                    // manager.
                    remNotif.LocationIds.ForEach(
                        (id) =>
                            {
                                if (items.ContainsKey(id))
                                {
                                    IItem item = items[id];
                                    m_context.BehaviorConsultant.supportsCanTakeOffline(item).second.inherit();
                                    m_context.Hermes.getSyncManager().clean(item);
                                }
                            });
                });
                
            // This is requested only after both subscriptions exist, so the locations-get reply
            // cannot be missed.
            stream.getAllLocations();
        }
    }
}
