/*
 * Names five change kinds; ItemsAdded, value zero, is the default.
 */
namespace Galsarel.Outlook.Interfaces.Enums
{
    public enum ClientItemChangeType { ItemsAdded, ItemsRemoved, ItemsCleared, ItemsUpdated, FailedToRemoveSite }
}
