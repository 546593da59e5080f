/*
 * Names download states; InProgress, value zero, is the default state.
 */
namespace Galsarel.Outlook.Interfaces.Enums
{
    public enum DownloadState { InProgress, Completed, Cancelled, Failed }
}
