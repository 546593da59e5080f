/*
 * Wraps a read-write bool field so its value can be edited locally and written back later.
 * Converting from IBoolRWField copies the current value, Constraints reads from the wrapped field
 * when one is attached, and Commit pushes _value back.
 */
using ZenvoLin;

namespace Galsarel.Hermes
{
    public class TBoolRWField : TBoolField
    {
        public static implicit operator TBoolRWField(IBoolRWField v)
        {
            return new TBoolRWField() { Field = v, Value = v.getValue() };
        }

        public static explicit operator IBoolRWField(TBoolRWField v)
        {
            return (IBoolRWField)v.Field;
        }

        private TBoolFieldConstraints _constraints;
        public TBoolFieldConstraints Constraints
        {
            get
            {
                if (Field != null)
                    return (TBoolFieldConstraints)((IBoolRWField)Field).getConstraints();
                return this._constraints;
            }
            set
            {
                _constraints = value;
            }
        }

        /// <summary>
        /// Without an attached Field, Commit does nothing.
        /// </summary>
        public override void Commit()
        {
            if (Field != null)
            {
                ((IBoolRWField)Field).setValue(_value);
            }
        }
    }
}
