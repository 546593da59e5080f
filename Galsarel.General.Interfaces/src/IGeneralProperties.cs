/*
 * Tag collection plus a lookup of one tag by its string key.
 */
namespace Galsarel.General.Interfaces
{
    public interface IGeneralProperties
    {
        ITagCollection Tags { get; }
        ITag this[string key] { get; }
    }
}
