/*
 * Handler that shows an item view model or its metadata.
 */
namespace Engage.ViewModels
{
    public interface IItemHandler : IHandler
    {
        void ShowItem(ItemViewModel sender);
        void ShowItemMetadata(ItemViewModel sender);
    }
}
