using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Galsarel.General.Resources
{
    /// <summary>The images that ship as WPF resources of this assembly, by their path in it.</summary>
    public static class ImageResources
    {
        public static ImageSource Resource(string path)
        {
            return new BitmapImage(new Uri("pack://application:,,,/Galsarel.General;component/" + path));
        }
    }
}
