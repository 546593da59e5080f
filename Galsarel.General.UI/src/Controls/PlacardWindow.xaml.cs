/*
 * Three ordered size choices, Small through Large, valued 0 to 2.
 */
namespace Galsarel.General.UI.Controls
{
    public enum PlacardSizes
    {
		Small,
		Medium,
		Large
    }
}
