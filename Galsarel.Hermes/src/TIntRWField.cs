/*
 * Wraps a read-write int field. The implicit conversion from IIntRWField copies the current value
 * into Value, edits stay local until Commit writes Value back through setValue, and Constraints
 * come from the wrapped field whenever one is attached.
 */
using ZenvoLin;

namespace Galsarel.Hermes
{
    public class TIntRWField : TIntField
    {
        public static implicit operator TIntRWField(IIntRWField v)
        {
            return new TIntRWField() { Field = v, Value = v.getValue() };
        }

        public static explicit operator IIntRWField(TIntRWField v)
        {
            return (IIntRWField)v.Field;
        }

        private TIntFieldConstraints _constraints;
        public TIntFieldConstraints Constraints
        {
            get
            {
                if (Field != null)
                    return (TIntFieldConstraints)((IIntRWField)Field).getConstraints(); ;
                return _constraints;
            }
            set
            {
                _constraints = value;
            }
        }

        /// <summary>
        /// Does nothing when no field is attached.
        /// </summary>
        public override void Commit()
        {
            if (Field != null)
            {
                ((IIntRWField)Field).setValue(Value);
            }
        }
    }
}
