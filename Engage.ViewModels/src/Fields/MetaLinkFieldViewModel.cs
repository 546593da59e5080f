/*
 * Binds a link field made of a caption and a URL. The constructor copies the field's current link
 * into Caption, Url and a display Value, and wraps any writable counterpart in EditableField.
 * Edits arrive through ValueSetter. When the new pair differs from what is shown, ValueSetter
 * builds a MetaLinkValue from it, writes it through EditableField and refreshes the displayed
 * properties. Caption, Url and Value change only in the constructor and in ValueSetter, both
 * through Update.
 */
using ZenvoLin;

namespace Engage.ViewModels.Fields
{
    public class MetaLinkFieldViewModel : FieldViewModel
    {
        public delegate void ValueUpdateDelegate(MetaLinkFieldViewModel sender, string caption, string url);
        public ValueUpdateDelegate OnValueUpdate { get; set; }

        public delegate void ValueChangedDelegate(MetaLinkFieldViewModel sender, string caption, string url);
        public ValueChangedDelegate OnValueChanged { get; set; }

        private IMetaLinkField m_field;

        public string Value { get; private set; }
        public string Caption { get; private set; }
        public string Url { get; private set; }

        public System.Action<string, string> ValueSetter { get; private set; }

        public bool IsReadOnly { get; private set; }
        public bool IsEditable { get; private set; }

        public EditableField Editable { get; private set; }

        public MetaLinkFieldViewModel(IMetaLinkField field) : base(field)
        {
            m_field = field;

            var value = field.getValue();
            // A field with no link leaves Caption, Url and Value null.
            if (value != null)
            {
                Update(value.getDisplayName().std_str(), value.getUrl().std_str());
            }

            // Reads Editable when invoked, so the lambda works even though Editable is assigned
            // further down.
            ValueSetter = (caption, url) => 
                {
                    if(Editable != null)
                    {
                        // Compared with the shown Caption and Url; a read-only model skips
                        // storage, OnValueChanged and the property refresh.
                        if (Caption != caption || Url != url)
                        {
                            Editable.Value = new MetaLinkValue(caption, url);
                            if (OnValueChanged != null)
                            {
                                // Runs before Update, so handlers still see the old Caption, Url
                                // and Value properties.
                                OnValueChanged(this, caption, url);
                            }
                            Update(caption, url);
                        }
                    }
                    // Fires on every call with the requested pair, changed or not.
                    if (OnValueUpdate != null)
                    {
                        OnValueUpdate(this, caption, url);
                    }
                };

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

        private void Update(string caption, string url)
        {
            Caption = caption;
            Url = url;
            // An empty caption falls back to the URL for display; for example, caption "" with URL
            // "x" gives Value "x", while caption "A" with the same URL gives "A".
            if(string.IsNullOrEmpty(caption))
            {
                Value = url;
            }
            else
            {
                Value = caption;
            }
            FirePropertyChanged("Caption");
            FirePropertyChanged("Url");
            FirePropertyChanged("Value");
        }

        public override FieldType Type { get { return FieldType.MetaLink; } }

        /// <summary>
        /// Link object handed to the writable field. Null or empty inputs become empty strings, and
        /// getId always returns -1.
        /// </summary>
        public class MetaLinkValue : IMetaLink
        {
            private SyncString m_caption;
            private SyncString m_url;

            public MetaLinkValue(string caption, string url)
            {
                caption = string.IsNullOrEmpty(caption) ? "" : caption;
                url = string.IsNullOrEmpty(url) ? "" : url;
                m_caption = new SyncString(caption);
                m_url = new SyncString(url);
            }

            public override int getId()
            {
                return -1;
            }

            public override SyncString getDisplayName()
            {
                return m_caption;
            }

            public override SyncString getUrl()
            {
                return m_url;
            }
        }

        public class EditableField
        {
            private IMetaLinkRWField m_rwField;
            private IMetaLink m_value;
            private bool? m_required;
            private IMetaLinkFieldConstraints m_constraints;
            private IFieldValidator m_validator;

            public EditableField(IMetaLinkRWField rwField)
            {
                m_rwField = rwField;
                // Snapshot taken at construction; the setter replaces it and forwards changed
                // values to the writable field.
                m_value = m_rwField.getValue();
            }

            public IMetaLinkRWField RWField { get { return m_rwField; } }

            public IMetaLink Value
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

            public IMetaLinkFieldConstraints GetConstraints()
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
