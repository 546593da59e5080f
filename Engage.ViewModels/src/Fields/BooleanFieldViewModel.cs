/*
 * Wraps a boolean field for binding. The constructor snapshots the field's value. If the field
 * exposes a writable counterpart, the constructor builds an EditableField around it; otherwise it
 * marks the model read-only. Writes go through Value, which stores the new value locally and
 * pushes it to EditableField, which forwards it to the writable field. Value then raises
 * OnValueChanged and a "Value" property change. OnValueUpdate fires on every write, whether or not
 * anything changed.
 */
using ZenvoLin;
using System.Reactive.Linq;

namespace Engage.ViewModels.Fields
{
    public class BooleanFieldViewModel : FieldViewModel
    {
        public delegate void ValueUpdateDelegate(BooleanFieldViewModel sender, bool value);
        public ValueUpdateDelegate OnValueUpdate { get; set; }

        public delegate void ValueChangedDelegate(BooleanFieldViewModel sender, bool value);
        public ValueChangedDelegate OnValueChanged { get; set; }

        private IBoolField m_field;
        private bool m_value;

        public System.Func<bool> ValueGetter { get; private set; }
        public System.Action<bool> ValueSetter { get; private set; }

		public bool IsReadOnly { get; private set; }
		public bool IsEditable { get; private set; }

		public EditableField Editable { get; private set; }

		public BooleanFieldViewModel(IBoolField field) : base(field)
		{
			m_field = field;
			m_value = m_field.getValue();

			// The delegates read Value when called, so they see Editable even though it is
			// assigned after them.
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

		public bool Value
		{
			// With an editable field, the value reported is the EditableField's copy, which the
			// setter keeps in step with m_value; read-only models report the constructor snapshot.
			get { return Editable == null ? m_value : Editable.Value; }
			set
			{
				// Read-only models and unchanged values skip storage and change notification
				// entirely.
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
				// Runs even when nothing changed or the field is read-only, and passes the
				// requested value.
				if (OnValueUpdate != null)
				{
					OnValueUpdate(this, value);
				}
			}
		}

		public override FieldType Type { get { return FieldType.Boolean; } }

		public class EditableField
		{
			private IBoolRWField m_rwField;
			private bool m_value;
			private bool? m_required;
			private IBoolFieldConstraints m_constraints;
			private IFieldValidator m_validator;

			public EditableField(IBoolRWField rwField)
			{
				m_rwField = rwField;
				// Snapshot taken at construction; it is updated only by the setter, which forwards
				// changed values to the writable field.
				m_value = m_rwField.getValue();
			}

			public IBoolRWField RWField { get { return m_rwField; } }

			public bool Value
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
				// isValid yields a pair whose first item is the validity flag and whose second is
				// the message text; a null pair gives a null error.
				ValidationPair pair = GetValidator().isValid();
				return pair == null ? null : pair.second.std_str();
			}

			public IBoolFieldConstraints GetConstraints()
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
