/*
 * Owner of stream items: selection allowance and counter, top-level flag, filter and IItemStream.
 */
using ZenvoLin;

namespace Engage.ViewModels
{
    public interface IStreamItemOwner
    {
        bool AllowsItemSelection { get; }
        int SelectionCounter { get; }
        bool IsTopLevel { get; }
        string Filter { get; }
        IItemStream GetItemStream();
    }
}
