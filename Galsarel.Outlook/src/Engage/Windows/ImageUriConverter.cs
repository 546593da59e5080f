/*
 * Turns a string in a WPF binding into an image and back. Convert returns null when the value is
 * not a non-empty string, does not parse as a URI, or the BitmapImage constructor throws.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace Engage.Windows
{
    internal class ImageUriConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource result = null;

            var uriString = value as string;
            if (!String.IsNullOrEmpty(uriString))
            {
                Uri imageUri;
                if (Uri.TryCreate(uriString, UriKind.RelativeOrAbsolute, out imageUri))
                {
                    try
                    {
                        // Relative and absolute URIs are both accepted here. Whether a relative
                        // one resolves depends on the BitmapImage.
                        result = new BitmapImage(imageUri);
                    }
                    catch (Exception)
                    {
                        // If there's an error (like the file doesn't exist) we'll just swallow the exception and let
                        // the 'result' remain null.
                    }
                }
            }

            // Freezing makes the image read-only, so it can be shared across threads and bindings.
            // The CanFreeze check avoids an InvalidOperationException.
            if (result != null && result.CanFreeze)
                result.Freeze();

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Recovers the source URI text, so a round trip gives back a string Convert would
            // accept.
            var bitmapImage = value as BitmapImage;
            if (bitmapImage != null)
                return bitmapImage.UriSource.ToString();
            return null;
        }
    }
}
