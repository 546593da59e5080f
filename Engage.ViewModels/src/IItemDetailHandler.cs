/*
 * Item detail handler that supplies the text shown when no metadata exists.
 */
namespace Engage.ViewModels
{
    public interface IItemDetailHandler : IHandler
    {
        string GetNoMetadataInfo();
    }
}
