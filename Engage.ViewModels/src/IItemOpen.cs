using ZenvoLin;

namespace Engage.ViewModels
{
    /// <summary>
    /// Provides item and file path information so that an item can be opened on different platforms.
    /// </summary>
    public interface IItemOpen
    {
        IItem Item { get; }
        /// <summary>
        /// Path of the item's local file, which each platform uses to open it.
        /// </summary>
        string FilePath { get; }
    }
}
