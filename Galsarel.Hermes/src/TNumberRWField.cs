/*
 * Wraps a read-write number field, copying its value in on conversion from INumberRWField and
 * writing _value back through setValue on Commit. While no field is attached, Commit does nothing
 * and Constraints returns whatever was last assigned.
 */
using ZenvoLin;

namespace Galsarel.Hermes
{
    public class TNumberRWField : TNumberField
    {
        public static implicit operator TNumberRWField(INumberRWField v)
        {
            return new TNumberRWField() { Field = v, Value = v.getValue() };
        }

        public static explicit operator INumberRWField(TNumberRWField v)
        {
            return (INumberRWField)v.Field;
        }

        private TNumberFieldConstraints _constraints;
        public TNumberFieldConstraints Constraints
        {
            get
            {
                // An attached field's constraints take precedence over any assigned through the
                // setter.
                if (Field != null)
                    return (TNumberFieldConstraints)((INumberRWField)Field).getConstraints(); ;
                return _constraints;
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
                ((INumberRWField)Field).setValue(_value);
            }
        }
    }
}
