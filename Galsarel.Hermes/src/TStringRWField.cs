/*
 * Wraps a read-write string field. Conversion from IStringRWField copies its text as a .NET string
 * via std_str, and Commit sends the held text back wrapped in a SyncString.
 */
using ZenvoLin;

namespace Galsarel.Hermes
{
    public class TStringRWField : TStringField
    {
        public static implicit operator TStringRWField(IStringRWField v)
        {
            return new TStringRWField() { Field = v, Value = v.getValue().std_str() };
        }

        public static explicit operator IStringRWField(TStringRWField v)
        {
            return (IStringRWField)v.Field;
        }

        private TStringFieldConstraints _constraints;
        public TStringFieldConstraints Constraints
        {
            get
            {
                if (Field != null)
                    return (TStringFieldConstraints)((IStringRWField)Field).getConstraints(); ;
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
                // A null _value is sent as an empty SyncString, so setValue always gets a
                // SyncString here.
                SyncString value = new SyncString(string.Empty);
                if (_value != null)
                    value = new SyncString(_value);
                ((IStringRWField)Field).setValue(value);
            }
        }
    }
}
