/*
 * Names three update kinds; ItemAdded, value zero, is the default.
 */
namespace Galsarel.Outlook.Interfaces.Enums
{
    public enum ItemUpdateType { ItemAdded, ItemUpdated, ItemRemoved }
}
