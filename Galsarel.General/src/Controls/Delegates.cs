/*
 * Declares a predicate delegate taking a filter string and a name.
 */
namespace Galsarel.General.Controls {
    public delegate bool LocationFilter(string filter, string name);
}
