/*
 * Stream list handler: per-stream handler, stream filtering, and refresh.
 */
using ZenvoLin;

namespace Engage.ViewModels
{
    public interface IStreamListHandler : IHandler
    {
        IStreamHandler GetStreamHandler();
        bool FilterOut(IItemStream stream);
        void Refresh();
    }
}
