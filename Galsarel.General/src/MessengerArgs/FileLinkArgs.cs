/*
 * Carries a file name and the URL to download it from.
 */
namespace Galsarel.General.MessengerArgs
{
    public class FileLinkArgs
    {
        public string Filename { get; set; }
        public string FileDownloadUrl { get; set; }
    }
}
