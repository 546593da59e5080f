using System.Linq;
using ZenvoLin;
using Galsarel.General.Controls;

namespace Galsarel.Hermes
{
    /// <summary>
    /// The writable choice field: its value set offers the choices, and Commit writes the
    /// selected values back to the engine, composed into one value for a multi-choice field.
    /// </summary>
    public class TChoiceRWField : TChoiceField
    {
        private TChoiceFieldConstraints _constraints;
        private TValueSet _choiceValueSet;

        public static implicit operator TChoiceRWField(IChoiceRWField v)
        {
            return new TChoiceRWField() { Field = v };
        }

        public static explicit operator IChoiceRWField(TChoiceRWField v)
        {
            return (IChoiceRWField)v.Field;
        }

        public TChoiceFieldConstraints Constraints
        {
            get { return Field != null ? (TChoiceFieldConstraints)((IChoiceRWField)Field).getConstraints() : _constraints; }
            set { _constraints = value; }
        }

        public bool IsMultiChoice
        {
            get { return Field != null && ((IChoiceRWField)Field).getChoiceComposer() != null; }
        }

        public TValueSet ChoiceValueSet
        {
            get
            {
                if (_choiceValueSet == null && Field != null)
                    _choiceValueSet = new TValueSet(((IChoiceRWField)Field).getChoiceValueSet());
                return _choiceValueSet;
            }
        }

        /// <summary>
        /// Nothing is written without an attached field or a loaded value set.
        /// </summary>
        public override void Commit()
        {
            var rw = Field as IChoiceRWField;
            if (rw == null || ChoiceValueSet == null || ChoiceValueSet.Field == null)
                return;

            var ids = (Value ?? new ChoiceNodeList()).Select(n => ((TSetValue)n.Content).Id).ToList();
            var selected = new ISetValue_List(ChoiceValueSet.Field.getTopLevelValues().Where(v => ids.Contains(v.getId())).ToList());
            var composer = rw.getChoiceComposer();
            if (composer != null)
                rw.setValue(composer.composeMultipleSelections(selected));
            else
                rw.setValue(selected.Count > 0 ? selected[0] : null);
        }
    }
}
