/*
 * Builds WPF BitmapImage sources from a file path or URI. FromFile passes the path to new Uri,
 * which throws UriFormatException for relative paths.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZenvoLin
{
    internal static class ImageUtils
    {
        public static ImageSource FromFile(string filePath)
        {
            return FromUri(new Uri(filePath));
        }

        public static ImageSource FromUri(Uri uri)
        {
            return new BitmapImage(uri);
        }
    }
}
