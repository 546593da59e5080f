/*
 * Holds a start URL; the constructor does nothing else.
 */
namespace Galsarel.General.UI.Classes
{
    public class RemoteMetadataEditViewModel
    {
        public RemoteMetadataEditViewModel()
        {

        }

        public string StartUrl { get; set; }

    }
}
