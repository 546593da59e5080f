/*
 * Field kinds reported by FieldViewModel.Type, stored in a byte.
 */
namespace Engage.ViewModels.Fields
{
    public enum FieldType : byte
    {
        Boolean,
        Choice,
        DateTime,
        MetaLink,
        Number,
        String,
        Web,
    }
}
