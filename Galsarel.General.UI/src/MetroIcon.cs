using System.Windows;
using System.Windows.Controls;

namespace Galsarel.General.UI
{
    /// <summary>
    /// A window or title-bar icon: shows its content (a glyph) in the icon font, named by ControlName.
    /// </summary>
    public class MetroIcon : ContentControl
    {
        public static readonly DependencyProperty ControlNameProperty = DependencyProperty.Register("ControlName", typeof(string), typeof(MetroIcon));

        public MetroIcon()
        {
            FontFamily = new System.Windows.Media.FontFamily("Segoe UI Symbol");
            VerticalAlignment = VerticalAlignment.Center;
        }

        public string ControlName
        {
            get { return (string)GetValue(ControlNameProperty); }
            set { SetValue(ControlNameProperty, value); }
        }
    }
}
