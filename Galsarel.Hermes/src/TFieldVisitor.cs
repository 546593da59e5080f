/*
 * Collects fields into a list as they are visited. Each visit method, whatever the field's kind,
 * appends the field to Fields unchanged, with no filtering and no check for duplicates, so a field
 * visited twice is listed twice.
 */
using ZenvoLin;
using Galsarel.Diagnostics;

namespace Galsarel.Hermes
{
    public class TFieldVisitor : IFieldVisitor
    {
        public TFieldVisitor()
        {
            Fields = new TField_List();
        }

        /// <summary>
        /// Uses the caller's list itself rather than a new one, so fields from several visits can
        /// build up in one list.
        /// </summary>
        public TFieldVisitor( TField_List tField_List)
        {
            Fields = tField_List;
        }

        public TField_List Fields { get; set; }

        public override void visitBoolField(IBoolField field)
        {
            Fields.Add(field);
        }

        public override void visitChoiceField(IChoiceField field)
        {
            Fields.Add(field);
        }

        public override void visitDateTimeField(IDateTimeField field)
        {
            Fields.Add(field);
        }

        public override void visitIntField(IIntField field)
        {
            Fields.Add(field);
        }

        public override void visitMetaLinkField(IMetaLinkField field)
        {
            Fields.Add(field);
        }

        public override void visitNumberField(INumberField field)
        {
            Fields.Add(field);
        }

        public override void visitStringField(IStringField field)
        {
            Fields.Add(field);
        }

        public override void visitVersionField(IVersionField field)
        {
            Fields.Add(field);
        }
    }
}
