using System.Windows.Media;

namespace Galsarel.Outlook.UI
{
    /// <summary>
    /// Colours shared by the add-in's windows; the offline highlight is the gradient behind the
    /// toast message.
    /// </summary>
    public static class RibbonTemplate
    {
        public static SolidColorBrush OfflineHighlight { get; } = new SolidColorBrush(Color.FromRgb(0xFF, 0xF4, 0xCE));

        public static SolidColorBrush OfflineHighlight1 { get; } = new SolidColorBrush(Color.FromRgb(0xFF, 0xE0, 0x8A));
    }
}
