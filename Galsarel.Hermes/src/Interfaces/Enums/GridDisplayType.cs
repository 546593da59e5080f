/*
 * Four display kinds; TextBox is the default zero value.
 */
namespace Galsarel.Hermes.Interfaces.Enums
{
    public enum GridDisplayType
    {
        TextBox,
        ProgressBar,
        SizeTextBox,
        Image
    }
}
