/*
 * Folder item holding a collection of folder objects and one of item objects.
 */
namespace Galsarel.Hermes.Implementation
{
    using Support;

    public class FolderObject : ItemObject
    {
        private FolderObjects m_folders = new FolderObjects();
        private ItemObjects n_items = new ItemObjects();
    }
}
