/*
 * A collection that exposes an ICollectionOperator for working on its contents.
 */
namespace Engage.ViewModels
{
    public interface IExtendedCollection
    {
        ICollectionOperator GetOperator();
    }
}
