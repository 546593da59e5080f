/*
 * Binds a text field as a string. The constructor snapshots the field's value, wraps any writable
 * counterpart in EditableField, and flags a password field from its display name. Writes through
 * Value normalize null to an empty string, store the text and forward a new SyncString through
 * EditableField to the writable field. They then raise OnValueChanged and a "Value" property
 * change. OnValueUpdate fires on every write.
 */
using ZenvoLin;

namespace Engage.ViewModels.Fields
{
    public class StringFieldViewModel : FieldViewModel
    {
        public delegate void ValueUpdateDelegate(StringFieldViewModel sender, string value);
        public ValueUpdateDelegate OnValueUpdate { get; set; }

        public delegate void ValueChangedDelegate(StringFieldViewModel sender, string value);
        public ValueChangedDelegate OnValueChanged { get; set; }

        private IStringField m_field;
        private string m_value;

        public System.Func<string> ValueGetter { get; private set; }
        public System.Action<string> ValueSetter { get; private set; }

		public bool IsReadOnly { get; private set; }
		public bool IsEditable { get; private set; }
		public bool IsPassword { get; private set; }

		public EditableField Editable { get; private set; }

		public StringFieldViewModel(IStringField field) : base(field)
		{
			m_field = field;
			m_value = m_field.getValue().std_str();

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

			// Matched case-insensitively by lowering the display name, so "Password" and
			// "PASSWORD" both set the flag; other names such as "New password" do not.
			IsPassword = m_field.getDisplayName().std_str().ToLower() == "password";
		}

		public string Value
		{
			get { return m_value; }
			set
			{
				// The comparison uses the raw argument, so setting null while the stored text is
				// "" counts as a change and sends the empty string again.
				if (Editable != null && m_value != value)
				{
					m_value = string.IsNullOrEmpty(value) ? "" : value;
					Editable.Value = new SyncString(m_value);
					if (OnValueChanged != null)
					{
						OnValueChanged(this, m_value);
					}
					FirePropertyChanged("Value");
				}
				if (OnValueUpdate != null)
				{
					// Receives the raw argument, possibly null, whereas OnValueChanged gets the
					// normalized text.
					OnValueUpdate(this, value);
				}
			}
		}

		public override FieldType Type { get { return FieldType.String; } }

		public class EditableField
		{
			private IStringRWField m_rwField;
			private SyncString m_value;
			private bool? m_multiLine;
			private bool? m_required;
			private IStringFieldConstraints m_constraints;
			private IFieldValidator m_validator;

			public EditableField(IStringRWField rwField)
			{
				m_rwField = rwField;
				// Snapshot taken at construction; only the setter replaces it, and IsMultiLine
				// reads it.
				m_value = m_rwField.getValue();
			}

			public IStringRWField RWField { get { return m_rwField; } }

			public SyncString Value
			{
				get { return m_value; }
				set
				{
					if (m_value != value)
					{
						m_value = value;
						m_rwField.setValue(m_value);
					}
				}
			}

			public bool IsMultiLine
			{
				get
				{
					// Decided once, from the value held at first read, and cached: true only when
					// the text contains a newline; later edits do not change it.
					if (m_multiLine == null)
					{
						m_multiLine = false;
						string value = m_value.std_str();
						if (!string.IsNullOrEmpty(value) && value.Contains("\n"))
						{
							m_multiLine = true;
						}
					}
					return m_multiLine.Value;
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

			public IStringFieldConstraints GetConstraints()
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
