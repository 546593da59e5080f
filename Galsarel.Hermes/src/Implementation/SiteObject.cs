/*
 * Declares a folder subtype that adds nothing to FolderObject.
 */
namespace Galsarel.Hermes.Implementation
{
    public class SiteObject : FolderObject
    {
        public SiteObject()
        {

        }
    }
}
