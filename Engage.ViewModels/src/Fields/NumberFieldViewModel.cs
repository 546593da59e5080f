/*
 * Binds a numeric field as a double. The constructor snapshots the field's value and wraps any
 * writable counterpart in EditableField; otherwise it marks the model read-only. Writes through
 * Value update the local copy and forward it through EditableField to the writable field. They
 * then raise OnValueChanged and a "Value" property change. OnValueUpdate fires on every write, and
 * ValueGetter and ValueSetter route to Value.
 */
using ZenvoLin;

namespace Engage.ViewModels.Fields
{
    public class NumberFieldViewModel : FieldViewModel
    {
        public delegate void ValueUpdateDelegate(NumberFieldViewModel sender, double value);
        public ValueUpdateDelegate OnValueUpdate { get; set; }

        public delegate void ValueChangedDelegate(NumberFieldViewModel sender, double value);
        public ValueChangedDelegate OnValueChanged { get; set; }

        private INumberField m_field;
        private double m_value;

        public System.Func<double> ValueGetter { get; private set; }
        public System.Action<double> ValueSetter { get; private set; }

        public bool IsReadOnly { get; private set; }
		public bool IsEditable { get; private set; }

		public EditableField Editable { get; private set; }

        public NumberFieldViewModel(INumberField field) : base(field)
		{
			m_field = field;
			m_value = m_field.getValue();

			ValueGetter = () => { return Value; };
			ValueSetter = (value) => { Value = value; };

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

		public double Value
		{
			// Returns the local copy, which the setter keeps in step with EditableField.
			get { return m_value; }
			set
			{
				// Exact double comparison, so 0.1 + 0.2 counts as different from 0.3, and NaN
				// always counts as a change because NaN never equals itself.
				if (Editable != null && m_value != value)
				{
					m_value = value;
					Editable.Value = m_value;
					if(OnValueChanged != null)
					{
						OnValueChanged(this, m_value);
					}
					FirePropertyChanged("Value");
				}
				// Fires even when the value is unchanged or the model is read-only.
				if (OnValueUpdate != null)
				{
					OnValueUpdate(this, value);
				}
			}
		}

		public override FieldType Type { get { return FieldType.Number; } }

		public class EditableField
		{
			private INumberRWField m_rwField;
			private double m_value;
			private bool? m_required;
			private INumberFieldConstraints m_constraints;
			private IFieldValidator m_validator;

			public EditableField(INumberRWField rwField)
			{
				m_rwField = rwField;
				// Snapshot taken at construction; it is updated only by the setter, which forwards
				// changed values to the writable field.
				m_value = m_rwField.getValue();
			}

			public INumberRWField RWField { get { return m_rwField; } }

			public double Value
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

			public INumberFieldConstraints GetConstraints()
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
