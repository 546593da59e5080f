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

        /// <summary>
        /// Writes the image built into this assembly under the given path ("HTML/images/x.png",
        /// resource "Galsarel.General.HTML.images.x.png") to a file; nothing is written when the
        /// assembly holds no such image.
        /// </summary>
        public static void CreateImageFileFromEmbeddedResource(string path, string filePath)
        {
            string name = "Galsarel.General." + path.Replace('/', '.');
            using (var stream = typeof(ImageResources).Assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                    return;
                using (var file = System.IO.File.Create(filePath))
                    stream.CopyTo(file);
            }
        }
    }
}
