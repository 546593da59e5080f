/*
 * Adds the selected items, or the parent item if nothing is selected, to the Favorites stream. It
 * works in the same way as RemoveFavoriteCommand: it subscribes for the stream's current
 * locations, then requests them, and builds one batch of add operations in the callback. After the
 * add it restores each item's inherited offline setting, and it shows a toast with how many items
 * were added.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Collections.Generic;
using ZenvoLin;
using ZenvoLin.Client;

namespace Engage.ViewModels
{
    /// <summary>
    /// Handles adding items as a location in the Favorites stream. 
    /// </summary>
    public class SetFavoriteCommand : StreamCommand, System.Windows.Input.ICommand
    {
        private static readonly string FAVORITES = "Favorites";
        /// <summary>
        /// Construct the SetFavoriteCommand
        /// </summary>
        /// <param name="context">IAppContext</param>
        /// <param name="parentItem">IItem</param>
        /// <param name="getSelectedItems">Function</param>
        public SetFavoriteCommand(IAppContext context, IItem parentItem, Func<IEnumerable<IItem>> getSelectedItems) : base(context, parentItem, getSelectedItems)
        {
        }

        /// <summary>
        /// Add the selected items to the Favorites stream
        /// </summary>
        public async void Execute(object parameter)
        {
            //log event
            m_context.GetAnalyticsHandler().LogEvent("AddFavorite");
            //get selected items
            IEnumerable<IItem> data = m_getSelectedItems();
            // An empty selection means the command acts on the parent item alone.
            List<IItem> itemsToAdd = data.Count() > 0 ? data.ToList() : new List<IItem>() { m_parentItem };

            // Subscribe to observer for notifications
            var stream = await GetNamedStream(FAVORITES, true);
            var behaviors = m_context.BehaviorConsultant;            
            m_streamObservable.Take<ZenvoLin.Client.ILocationsGet>(1).Subscribe(
                (ZenvoLin.Client.ILocationsGet getNtf) =>
                {
                    var supportsAdd = behaviors.supportsCanAddLocationsTo(stream);
                    if (supportsAdd.first && supportsAdd.second != null)
                    {
                        var locations = getNtf.Locations;
                        var locList = new LocationAddOperation_List();
                        var inheritMap = new Dictionary<int, bool>();
                        //loop over all items to add the not already in location
                        itemsToAdd.ForEach((IItem item)=>
                        {
                            int itemId = item.getId();
                            // Items already in Favorites are skipped. For example, with three
                            // selected items where one is already a favorite, at most two add
                            // operations are built.
                            if (locations.All((ILocation loc) => !(loc.getItem().getId() == itemId)))
                            {
                                var supportsLocation = m_context.BehaviorConsultant.supportsCanBeLocation(item);
                                if (supportsLocation.first && supportsLocation.second != null)
                                {
                                    // Records whether the item's offline behaviour was inherited
                                    // before the add, keyed by item id. Items without offline
                                    // support default to false.
                                    bool inherit = false;
                                    var supportsOffline = m_context.BehaviorConsultant.supportsCanTakeOffline(item);
                                    if (supportsOffline.first && supportsOffline.second != null)
                                    {
                                        inherit = supportsOffline.second.isInherit();
                                    }
                                    inheritMap.Add(item.getId(), inherit);
                                    LocationAddOperation location = supportsAdd.second.canAdd(supportsLocation.second.getLocation());
                                    locList.Add(location);
                                }
                            }
                        });

                        // Registered before add is called below so the first add notification is
                        // not missed. Take(1) handles only that notification.
                        m_streamObservable.Take<ILocationAdded>(1).Subscribe(
                            (ILocationAdded notification) =>
                            {
                                foreach (ILocation location in notification.Locations)
                                {
                                    IItem item = location.getItem();
                                    int id = item.getId();
                                    // Items with a recorded true flag get inherit() called on
                                    // their offline behaviour again. Items that were not recorded,
                                    // or were recorded as false, are left alone.
                                    if (inheritMap.ContainsKey(id) && inheritMap[id])
                                    {
                                        m_context.BehaviorConsultant.supportsCanTakeOffline(item).second.inherit();
                                    }
                                }
                            });

                        //show message
                        if (locList.Any())
                            m_context.ShowToast(String.Format("{0} item(s) set as favorite", locList.Count));
                        else
                            m_context.ShowToast("Selected favorite items already exist");

                        //add items to add at once
                        supportsAdd.second.add(locList);
                        // Like the removal command, completion is raised only when the stream
                        // supports adding locations.
                        this.RaiseOnComplete();
                    }
                });

            // This call starts the chain: its locations reply drives the callback above.
            stream.getAllLocations();
        }
    }
}
