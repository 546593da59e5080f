/*
 * Holds an ISetValue and links to a parent holder, forming a chain.
 */
using ZenvoLin;

namespace Engage.ViewModels
{
    public interface ISetValueHolder
    {
        ISetValueHolder Parent { get; }
        ISetValue Value { get; }
    }
}
