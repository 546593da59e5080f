/*
 * Sets one named string field to a given value: the constructor stores the target name and value,
 * and each visited string field whose display name matches receives that value.
 */
using System;
using Galsarel.General.Interfaces;
using ZenvoLin;


namespace Galsarel.Hermes.ConcreteFieldVisitors
{
    public class GenericFieldSetterVisitor: IFieldVisitor
    {
        private string _fieldName;
        private string _fieldValue;

        public GenericFieldSetterVisitor(string fieldName, string fieldValue)
        {
            _fieldName = fieldName;
            _fieldValue = fieldValue;
        }

        public override void visitStringField(IStringField field)
        {
		    // The display name is matched without regard to case.
		    if(string.Equals(field.getDisplayName().std_str(), _fieldName, StringComparison.OrdinalIgnoreCase))
            {
			    // Every matching field is set, so fields sharing a name all change.
			    field.getRWField().setValue(new SyncString(_fieldValue));
            }
        }
    }
}
