/*
 * Named tag carrying an untyped object payload in Data.
 */
namespace Galsarel.General.Interfaces
{
    public interface ITag
    {
        string Name { get; set; }
        object Data { get; set; }
    }
}
