/*
 * Binds a date-time field as a nullable System.DateTime. The constructor converts the field's
 * value through Utils.MarshalDateTime, leaving it null when the field has none, and wraps any
 * writable counterpart in EditableField. NullableValue is the read-write entry point. On a real
 * change it stores the value and hands EditableField a DateTimeValue adapter, or null, which
 * EditableField forwards to the writable field; it then raises notifications. Value, MinValue and
 * MaxValue give non-null dates. When no value or usable constraint exists, they fall back to the
 * current time and a 100-year span.
 */
using ZenvoLin;
using System;

namespace Engage.ViewModels.Fields
{
    public class DateTimeFieldViewModel : FieldViewModel
    {
        public delegate void ValueUpdateDelegate(DateTimeFieldViewModel sender, System.DateTime? value);
        public ValueUpdateDelegate OnValueUpdate { get; set; }

        public delegate void ValueChangedDelegate(DateTimeFieldViewModel sender, System.DateTime? value);
        public ValueChangedDelegate OnValueChanged { get; set; }

        private IDateTimeField m_field;
        private System.DateTime? m_value;

        public System.Func<System.DateTime?> ValueGetter { get; private set; }
        public System.Action<System.DateTime?> ValueSetter { get; private set; }

        public bool IsReadOnly { get; private set; }
        public bool IsEditable { get; private set; }

        public EditableField Editable { get; private set; }

        public DateTimeFieldViewModel(IDateTimeField field) : base(field)
        {
            m_field = field;
            var fieldValue = m_field.getValue();
            if (fieldValue != null)
                m_value = Utils.MarshalDateTime(fieldValue);

            // The delegates go through NullableValue, so a null passed in or read out stays null
            // instead of becoming the current time.
            ValueGetter = () => { return NullableValue; };
            ValueSetter = (value) => { NullableValue = value; };

            var rwField = m_field.getRWField();
            if (rwField != null)
            {
                Editable = new EditableField(rwField);
            }
            else
            {
                IsReadOnly = true;
            }

            IsEditable = !IsReadOnly;
        }

        public override FieldType Type { get { return FieldType.DateTime; } }

        public System.DateTime? NullableValue
        {
            get { return m_value; }
            set
            {
                // Read-only models and unchanged values skip storage, write-through and change
                // notification.
                if (Editable != null && m_value != value)
                {
                    m_value = value;
                    if (m_value != null)
                    {
                        // The writable field takes an IDateTime, so the System.DateTime is wrapped
                        // in a DateTimeValue.
                        Editable.Value = new DateTimeValue(m_value.Value);
                    }
                    else
                    {
                        Editable.Value = null;
                    }
                    if (OnValueChanged != null)
                    {
                        OnValueChanged(this, m_value);
                    }
                    FirePropertyChanged("NullableValue");
                }
                // Fires on every write, even when unchanged or read-only, with the requested
                // value.
                if (OnValueUpdate != null)
                {
                    OnValueUpdate(this, value);
                }
            }
        }

        /// <summary>
        /// Never null: an empty field shows the current time. The result is passed through
        /// ToLocalTime.
        /// </summary>
        public System.DateTime Value { get { return (m_value == null ? System.DateTime.Now : m_value.Value).ToLocalTime(); } }

        public System.DateTime MinValue
        {
            get
            {
                // Reads constraints through Editable, so this bound is only usable on editable
                // models.
                var constraints = Editable.GetConstraints();
                if (constraints != null)
                {
                    System.DateTime value = Utils.MarshalDateTime(constraints.getMinDate());
                    // A constraint minimum equal to 1 January 1900 is ignored. The fallback is 100
                    // years before Value; for example, a Value of 15 June 2020 gives 15 June 1920.
                    if (value != new System.DateTime(1900, 1, 1))
                        return value;
                }
                return Value.AddYears(-100);
            }
        }

        public System.DateTime MaxValue
        {
            get
            {
                var constraints = Editable.GetConstraints();
                if (constraints != null)
                {
                    System.DateTime value = Utils.MarshalDateTime(constraints.getMaxDate());
                    // Likewise, a maximum of 31 December 8900 is ignored and the bound becomes 100
                    // years after Value; for example, 15 June 2020 gives 15 June 2120.
                    if (value != new System.DateTime(8900, 12, 31))
                        return value;
                }
                return Value.AddYears(100);
            }
        }

        /// <summary>
        /// Adapter that exposes a System.DateTime through the IDateTime interface the writable
        /// field accepts; each instance is fixed, and addSec returns a new one.
        /// </summary>
        public class DateTimeValue : IDateTime
        {
            /// <summary>
            /// Indexed by DateTime.Month minus one, so month 3 reads index 2 and yields March.
            /// </summary>
            private static IDateTime.Month[] Months = 
                { IDateTime.Month.January, IDateTime.Month.February, IDateTime.Month.March, IDateTime.Month.April, IDateTime.Month.May, IDateTime.Month.June, 
                IDateTime.Month.July, IDateTime.Month.August, IDateTime.Month.September, IDateTime.Month.October, IDateTime.Month.November, IDateTime.Month.December}; 

            private System.DateTime m_dt;

            public DateTimeValue(System.DateTime dt)
            {
                m_dt = dt;
            }

            public override IDateTime addSec(int sec)
            {
                return new DateTimeValue(m_dt.AddSeconds(sec));
            }

            public override int getDay()
            {
                return m_dt.Day;
            }

            public override int getHour()
            {
                return m_dt.Hour;
            }
            
            public override int getMinute()
            {
                return m_dt.Minute;
            }

            public override IDateTime.Month getMonth()
            {
                return Months[m_dt.Month-1];
            }

            public override int getSecond()
            {
                return m_dt.Second;
            }

            public override int getYear()
            {
                return m_dt.Year;
            }
        }

        public class EditableField
        {
            private IDateTimeRWField m_rwField;
            private IDateTime m_value;
            private bool? m_dateOnly;
            private bool? m_required;
            private IDateTimeFieldConstraints m_constraints;
            private IFieldValidator m_validator;

            public EditableField(IDateTimeRWField rwField)
            {
                m_rwField = rwField;
                // Snapshot of the writable field's value at construction; later reads return this
                // copy, which only the setter replaces.
                m_value = m_rwField.getValue();
            }

            public IDateTimeRWField RWField { get { return m_rwField; } }

            public IDateTime Value
            {
                get { return m_value; }
                set
                {
                    if(m_value != value)
                    {
                        m_value = value;
                        m_rwField.setValue(m_value);
                    }
                }
            }

            public bool IsDateOnly
            {
                get
                {
                    if(m_dateOnly == null)
                    {
                        // Read from the constraints on first use and cached.
                        m_dateOnly = GetConstraints().getIsDateOnly();
                    }
                    return m_dateOnly.Value;
                }
            }

            public bool IsNull { get { return m_rwField.isValueNull(); } }
            public bool IsValid { get { return GetValidator().isValid().first; } }
            public bool IsRequired
            {
                get
                {
                    if (m_required == null)
                    {
                        m_required = GetConstraints().isRequired();
                    }
                    return m_required.Value;
                }
            }

            public string GetError()
            {
				// isValid pairs a validity flag (first) with message text (second); a null pair
				// maps to a null error.
				ValidationPair pair = GetValidator().isValid();
				return pair == null ? null : pair.second.std_str();
			}

            public IDateTimeFieldConstraints GetConstraints()
            {
                if (m_constraints == null)
                {
                    m_constraints = m_rwField.getConstraints();
                }
                return m_constraints;
            }

            public IFieldValidator GetValidator()
            {
                if (m_validator == null)
                {
                    m_validator = m_rwField.getValidator();
                }
                return m_validator;
            }
        }
    }
}
