/*
 * Produces a path string on demand through ComposePath.
 */
namespace Engage.ViewModels
{
    public interface IPathComposer
    {
        string ComposePath();
    }
}
