/*
 * Presents a choice field. The outer model exposes only the field's display text and whether a
 * writable field exists; EditableField does the selection work against that writable field.
 * EditableField fetches the field's helpers (composer, null setter, value set, creator,
 * constraints, validator) lazily and caches them, and it derives flags from whether each helper
 * exists. Selections are held as a list. GetSelection splits the current value into that list,
 * using the composer for multi-select fields. SetSelection joins a list back into one value,
 * writes it through Value and reports the list through OnSelectionUpdate.
 */
using ZenvoLin;

namespace Engage.ViewModels.Fields
{
    public class ChoiceFieldViewModel : FieldViewModel
    {
        private IChoiceField m_field;

        public string Difference { get; set; }
        public string Value { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsEditable { get; private set; }

        public EditableField Editable { get; private set; }

        public ChoiceFieldViewModel(IChoiceField field) : base(field)
        {
            m_field = field;

            // Display text captured once here; later selection changes made through Editable do
            // not update it.
            Value = field.getDisplayValue().std_str();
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

        public override FieldType Type { get { return FieldType.Choice; } }

        public class EditableField
        {
            public delegate void SelectionUpdateDelegate(EditableField sender, ISetValue_List selection);
            public SelectionUpdateDelegate OnSelectionUpdate { get; set; }

            private IChoiceRWField m_rwField;
            private ISetValue m_value;
            /// <summary>
            /// Nullable flags cache derived answers; null means not yet computed.
            /// </summary>
            private bool? m_multiSelect;
            private bool? m_nullable;
            private bool? m_fillable;
            private bool? m_enterprise;
            private bool? m_flat;
            private bool? m_required;
            /// <summary>
            /// Helper objects are cached on the first non-null fetch; a null result is not cached,
            /// so the writable field is asked again on the next call.
            /// </summary>
            private IMultiChoiceComposer m_composer;
            private ICanSetToNull m_nullSetter;
            private IValueSet m_valueSet;
            private ISetValueCreator m_creator;

            /// <summary>
            /// Cached selection, either built from Value by GetSelection or stored by SetSelection;
            /// assigning Value directly does not clear it.
            /// </summary>
            private ISetValue_List m_selection;
            private ISetValue_List m_topLevelValues;
            private IChoiceFieldConstraints m_constraints;
            private IFieldValidator m_validator;

            public EditableField(IChoiceRWField rwField)
            {
                m_rwField = rwField;
            }

            public IChoiceRWField RWField { get { return m_rwField; } }

            public ISetValue Value 
            {
                // Fetched lazily from the writable field on first read, then served from the
                // cache.
                get { if (m_value == null) { m_value = m_rwField.getValue(); } return m_value;  }
                set { 
                        if(m_value != value)
                        {
                            m_value = value;
                            m_rwField.setValue(m_value); 
                        }
                    }
            }

            public bool IsMultiSelect
            {
                get 
                { 
                    if(m_multiSelect == null)
                    {
                        // A field counts as multi-select exactly when it supplies a choice
                        // composer.
                        m_multiSelect = GetComposer() != null;
                    }
                    return m_multiSelect.Value;
                }
            }

            public bool IsNullable
            {
                get 
                {
                    if(m_nullable == null)
                    {
                        // Nullable means the writable field returned a null setter from
                        // supportsNullValues.
                        m_nullable = GetNullSetter() != null;
                    }
                    return m_nullable.Value; 
                }
            }

            public bool IsFillable
            {
                get
                {
                    if (m_fillable == null)
                    {
                        // Fillable means the value set offers a creator; with no value set this is
                        // false.
                        m_fillable = GetCreator() != null;
                    }
                    return m_fillable.Value;
                }
            }

            public bool IsEnterprise
            {
                get
                {
                    if(m_enterprise == null)
                    {
                        m_enterprise = false;
                        var selection = GetSelection();
                        if (selection != null && selection.Count > 0)
                        {
                            // Only the first selected entry is checked; for example, a first value
                            // with id 7 gives true, and an id of 0 or below gives false.
                            m_enterprise = (selection[0].getId() > 0);
                        }
                        else
                        {
                            // With nothing selected, the answer comes from the first top-level
                            // value of the value set instead; a missing value set or an empty list
                            // leaves false.
                            var topLevelValues = GetTopLevelValues();
                            if(topLevelValues != null)
                            {
                                m_enterprise = topLevelValues.Count > 0 && topLevelValues[0].getId() > 0;
                            }                            
                        }
                    }
                    return m_enterprise.Value; 
                }
            }

            public bool IsFlat
            {
                get
                {
                    if (m_flat == null)
                    {
                        var valueSet = GetValueSet();
                        // Flat means the value set offers no navigator; this requires the writable
                        // field to return a value set.
                        m_flat = valueSet.getValueSetNavigator() == null;
                    }
                    return m_flat.Value;
                }
            }

            public bool IsNull { get { return m_rwField.isValueNull(); } }
            public bool IsValid { get { return GetValidator().isValid().first; } }
            public bool IsRequired 
            {
                get 
                { 
                    if(m_required == null)
                    {
                        m_required = GetConstraints().isRequired();                        
                    }
                    return m_required.Value;
                }
            }

            public IMultiChoiceComposer GetComposer()
            {
                if(m_composer == null)
                {
                    m_composer = m_rwField.getChoiceComposer();
                }
                return m_composer;
            }

            public ICanSetToNull GetNullSetter()
            {
                if(m_nullSetter == null)
                {
                    m_nullSetter = m_rwField.supportsNullValues();
                }
                return m_nullSetter;
            }

            public IValueSet GetValueSet()
            {
                if(m_valueSet == null)
                {
                    m_valueSet = m_rwField.getChoiceValueSet();
                }
                return m_valueSet;
            }
            
            public ISetValueCreator GetCreator()
            {
                if(m_creator == null)
                {
                    var valueSet = GetValueSet();
                    if(valueSet != null)
                    {
                        m_creator = valueSet.getSetValueCreator();
                    }
                }
                return m_creator;
            }

            public ISetValue_List GetSelection()
            {
                // No selection is built while Value is null, so this returns null for an empty
                // field until a selection is set.
                if (m_selection == null && Value != null)
                {
                    var composer = GetComposer();
                    if (composer == null)
                    {
                        // Single-select fields hold at most one value, so the selection is a
                        // one-item list wrapping it.
                        m_selection = new ISetValue_List();
                        m_selection.Add(Value);
                    }
                    else
                    {
                        // Multi-select values are split into their parts by the composer.
                        m_selection = composer.decomposeMultipleSelections(Value);
                    }
                }
                return m_selection; 
            }

            public void SetSelection(ISetValue_List selection)
            {
                m_selection = selection;
                // An empty or null list clears the field by setting Value to null. Otherwise a
                // single-select field keeps only the first entry; for example, a three-item list
                // stores just item 0.
                if(m_selection != null && m_selection.Count > 0)
                {
                    var composer = GetComposer();
                    if(composer == null)
                    {
                        Value = m_selection[0];
                    }
                    else
                    {
                        Value = composer.composeMultipleSelections(m_selection);
                    }
                }
                else
                {
                    Value = null;
                }
                // Listeners receive the list exactly as passed in, including null or empty.
                if (OnSelectionUpdate!=null)
                {
                    OnSelectionUpdate(this, m_selection);
                }
            }

            public ISetValue_List GetTopLevelValues()
            {
                if (m_topLevelValues == null)
                {
                    var valueSet = GetValueSet();
                    if (valueSet != null)
                    {
                        // Cached after the first fetch; stays null while no value set is
                        // available.
                        m_topLevelValues = valueSet.getTopLevelValues(); ;
                    }
                }
                return m_topLevelValues;
            }

            public string GetError()
			{
				// isValid pairs a validity flag (first) with message text (second); a null pair
				// maps to a null error.
				ValidationPair pair = GetValidator().isValid();
				return pair == null ? null : pair.second.std_str();
			}

            public IChoiceFieldConstraints GetConstraints()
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
