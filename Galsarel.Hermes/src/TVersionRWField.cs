/*
 * Wraps a read-write version field. Conversion from IVersionRWField turns its value into a
 * TVersion through an explicit cast, Constraints reads from the wrapped field when one is attached
 * and otherwise returns the assigned value, and Commit writes _value back only when a field is
 * attached.
 */
using ZenvoLin;

namespace Galsarel.Hermes
{
    public class TVersionRWField : TVersionField
    {
        public static implicit operator TVersionRWField(IVersionRWField v)
        {
            return new TVersionRWField() { Field = v, Value = (TVersion)v.getValue() };
        }
        public static explicit operator IVersionRWField(TVersionRWField v)
        {
            return (IVersionRWField)v.Field;
        }

        private TVersionFieldConstraints _constraints;
        public TVersionFieldConstraints Constraints
        {
            get
            {
                if(Field != null)
                    return (TVersionFieldConstraints)((IVersionRWField)Field).getConstraints();
                return this._constraints;
            }
            set
            {
                _constraints = value;
            }
        }

        public override void Commit()
        {
            if (Field != null)
            {
                ((IVersionRWField)Field).setValue(_value);
            }
        }
    }
}
