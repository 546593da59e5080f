/*
 * Names kinds of item change; Unknown, value zero, is the default.
 */
namespace Galsarel.Outlook.Interfaces.Enums
{
    public enum ChangedState { Unknown, Added, Deleted, Updated, Renamed, MovedTo, MovedFrom }
}
