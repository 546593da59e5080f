/*
 * Exposes a read-only Filter string for list content.
 */
namespace Engage.ViewModels
{
    public interface IFilterable
    {
        string Filter { get;  }

    }
}
