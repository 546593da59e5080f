/*
 * Hash code and equality test for picker items, meant to agree.
 */
namespace Engage.ViewModels
{
    public interface IPickerItemComparator
    {
        int GetItemHashCode(PickerItemViewModel item);
        bool CompareItems(PickerItemViewModel a, PickerItemViewModel b);
    }
}
