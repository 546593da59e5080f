/*
 * Five tile width choices, Full down to Quarter plus Flow, numbered 0 to 4.
 */
namespace Galsarel.General.Configuration.UI.Enums
{
    public enum TileWidth
    {
        Full = 0,
        ThreeQuarters = 1,
        Half = 2,
        Quarter = 3,
        Flow = 4
	}
}
