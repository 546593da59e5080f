/*
 * Carries an item id and the parent window for a location search, both given through the
 * constructor.
 */
using System.Windows;

namespace Galsarel.General.MessengerArgs
{
    public class SearchForLocationsArgs
    {
        public int ItemId { get; set; }
        public Window ParentWindow { get; set; }     

        public SearchForLocationsArgs(int itemId, Window parentWindow)
        {
            ItemId = itemId;
            ParentWindow = parentWindow;
        }
    }
}
