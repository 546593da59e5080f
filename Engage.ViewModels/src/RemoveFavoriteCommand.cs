/*
 * Removes the selected items from the Favorites stream in one batch after reading the stream's
 * current locations.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Collections.Generic;
using System.Windows.Input;
using ZenvoLin;
using ZenvoLin.Client;

namespace Engage.ViewModels
{
    /// <summary>
    /// Handles removing items from the Favorites stream. 
    /// </summary>
    public class RemoveFavoriteCommand : StreamCommand, System.Windows.Input.ICommand
    {
        private static readonly string FAVORITES = "Favorites";

        /// <summary>
        /// Construct the RemoveFavoriteCommand
        /// </summary>
        /// <param name="context">IAppContext</param>
        /// <param name="parentItem">IItem</param>
        /// <param name="getSelectedItems">Function</param>
        public RemoveFavoriteCommand(IAppContext context, IItem parentItem, Func<IEnumerable<IItem>> getSelectedItems) : base(context, parentItem, getSelectedItems)
        {
        }

        /// <summary>
        /// Remove the selected items from the Favorites stream
        /// </summary>
        public async void Execute(object parameter)
        {
            //log event
            m_context.GetAnalyticsHandler().LogEvent("RemoveFavorite");
            //get selected items
            IEnumerable<IItem> data = m_getSelectedItems();
            // The selection is copied to a list before the await, so the items removed are the
            // ones selected when the command ran.
            List<IItem> itemsToRemove = data.ToList();
            IntHandleRemovalOperation_List removeOpsList = new IntHandleRemovalOperation_List();
            // Subscribe to observer for notifications
            var stream = await GetNamedStream(FAVORITES, true);
            var behaviors = m_context.BehaviorConsultant;
            // Only the first locations notification is handled; Take(1) ends the subscription
            // after it. It is registered before getAllLocations below so the reply is not missed.
            m_streamObservable.Take<ILocationsGet>(1).Subscribe(
                (ILocationsGet getNtf) =>
                {
                    SupportsCanRemoveLocationsFrom supportsRemove = behaviors.supportsCanRemoveLocationsFrom(stream);
                    // If the stream does not support removal, nothing is removed and
                    // RaiseOnComplete is not called.
                    if (supportsRemove.first && supportsRemove.second != null)
                    {
                        var locations = getNtf.Locations;
                        //loop over all items to delete them
                        itemsToRemove.ForEach((IItem item) =>
                        {
                            int itemId = item.getId();
                            // Selected items that have no location in Favorites produce no removal
                            // operation. An item with several locations has only its first one
                            // removed.
                            var matchingLocations = locations.Where((ILocation loc) => loc.getItem().getId() == itemId);
                            if (matchingLocations.Any())
                            {
                                var location = matchingLocations.First();
                                removeOpsList.Add(supportsRemove.second.canRemove(location));
                            }
                        });

                        //remove items at once
                        supportsRemove.second.remove(removeOpsList);
                        this.RaiseOnComplete();
                    }
                });
                
            // Requesting all locations triggers the notification that the subscription above waits
            // for.
            stream.getAllLocations();
        }
    }
}
