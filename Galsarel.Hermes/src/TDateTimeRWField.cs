using System;
using ZenvoLin.Client.Extensions;
using ZenvoLin;

namespace Galsarel.Hermes
{
    public class TDateTimeRWField : TDateTimeField
    {
        private IDateTime dt;

        public static implicit operator TDateTimeRWField(IDateTimeRWField v)
        {
            // Reading converts to local time and Commit converts back to UTC, so the two must stay
            // paired. A null sync value becomes a TDateTime with no date.
            return new TDateTimeRWField() {Field = v, Value = new TDateTime(v.getValue() == null ? (DateTime?)null : HermesManager.Instance.ToLocalTime(v.getValue().ToDateTime()))};
        }

        public static explicit operator IDateTimeRWField(TDateTimeRWField v)
        {
            return (IDateTimeRWField)v.Field;
        }
        

        private TDateTimeFieldConstraints _constraints;
        public TDateTimeFieldConstraints Constraints
        {
            get
            {
                if(Field != null)
                    return (TDateTimeFieldConstraints)((IDateTimeRWField)Field).getConstraints();
                return this._constraints;
            }
            set
            {
                _constraints = value;
            }
        }

        /// <summary>
        /// Does nothing unless a sync field is attached.
        /// </summary>
        public override void Commit()
        {
            if (Field != null)
            {
                // dt is a field, not a local. If Value holds no date, null is sent. If Value is null,
                // whatever an earlier Commit stored is sent again, or null if there was none.
                if (Value != null)
                {
                    if (Value.Value.HasValue)
                    {
                        dt = (TDateTime)HermesManager.Instance.ToUTC(Value.ToDateTime());
                    }
                    else
                    {
                        dt = null;
                    }
                }
                ((IDateTimeRWField)Field).setValue(dt);
            }
        }
    }
}
