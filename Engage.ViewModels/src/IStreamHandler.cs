/*
 * Stream handler: item handler, empty-stream text, item filtering, and showing a stream view
 * model.
 */
using ZenvoLin;

namespace Engage.ViewModels
{
    public interface IStreamHandler : IHandler
    {
        IItemHandler GetItemHandler();
        string GetNoItemsInfo();
        bool FilterOut(IItem item);
        void ShowStream(StreamViewModel sender);
    }
}
