/*
 * Tags keyed by string name; the Add and Remove methods report success as bool.
 */
namespace Galsarel.General.Interfaces
{
    public interface ITagCollection
    {
        bool Add(ITag tag);
        bool Add(ITagCollection tags);
        bool Contains(string key);
        bool Remove(ITag tag);
        void Clear();
        ITag[] TagList { get; }
        ITag this[string key] { get; }
    }
}
