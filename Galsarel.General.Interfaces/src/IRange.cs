/*
 * Settable integer range given by its Bottom and Top bounds.
 */
namespace Galsarel.General.Interfaces
{
    public interface IRange
    {
        int Bottom { get; set; }
        int Top { get; set; }
    }
}
