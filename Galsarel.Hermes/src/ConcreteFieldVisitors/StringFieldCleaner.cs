/*
 * Strips leading and trailing white space from each visited string field and writes the result
 * back through its read-write view, even when nothing changed.
 */
using Galsarel.General.Interfaces;
using ZenvoLin;

namespace Galsarel.Hermes.ConcreteFieldVisitors
{
    /// <summary>
    /// Trims the values of string fields.
    /// </summary>
    public class StringFieldCleaner : IAuthFieldVisitor
    {
        public override void visitStringField(IStringField field)
        {
            string value = field.getValue().std_str().Trim();
            field.getRWField().setValue(new SyncString(value));
        }
    }
}
