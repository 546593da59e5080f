/*
 * Edits a version metadata field. LoadData copies the value and display name and, for a
 * TVersionRWField with constraints, the required flag. SaveData passes Value back to the field's
 * Parse. Validation checks only that a required value is present; no version format is checked
 * here.
 */
using System;
using Galsarel.Hermes;
using Galsarel.Metadata.Interfaces;
using Galsarel.Metadata.UI.TypeUI;
using System.Windows.Controls;

using CL_Res = Galsarel.General.Resources;

namespace Galsarel.Metadata.TypeVM
{
    public class MDVersionVM : MDTypeBase
    {
        #region Constructors
        /// <summary>
        /// A new Guid is made for each instance, so the ID identifies this view model, not the
        /// version field.
        /// </summary>
        private Guid m_id = Guid.NewGuid();
        public override Guid ID { get { return m_id; } }
        
        public MDVersionVM() { }
        public MDVersionVM(TVersionField data) : this() { LoadData(data); }
        #endregion

        /// <summary>
        /// Without IsRequired, any Value, including null, is valid.
        /// </summary>
        public override void CheckValidity()
        {
            IsInvalid = false;
            InvalidEntryError = "";

            // 1. IsRequired
            if (IsRequired)
            {
                ensureEntry();
                if (IsInvalid) return;
            }
        }

        public override bool CanHandle(object data)
        {
            return (data is TVersionRWField) || (data is TVersionField);
        }

        public override void LoadData(object data)
        {
            if (data is TVersionField)
            {
                TVersionField verField = data as TVersionField;
                Value = verField.Value;
                m_Prompt = verField.DisplayName;
                m_Name = verField.DisplayName;

                if (data is TVersionRWField)
                {
                    TVersionRWField verRWField = data as TVersionRWField;
                    // Only IsRequired is taken from the constraints.
                    if (verRWField.Constraints != null)
                    {
                        IsRequired = verRWField.Constraints.IsRequired;
                    }
                }
            }
        }

        public override void SaveData(object data)
        {
            if (data is TVersionField)
            {
                TVersionField verField = data as TVersionField;
                verField.Parse(Value);
            }
        }

        private UserControl _preferredUI;
        /// <summary>
        /// The MDVersion control is created on first access and reused afterwards.
        /// </summary>
        public override UserControl PreferredUI
        {
            get
            {
                // By default, return type mapped to base class.
                if (_preferredUI == null)
                    _preferredUI = new MDVersion();
                return _preferredUI;
            }
        }

        /// <summary>
        /// Value counts as present only when it is a non-empty string; null, "" or a Value of any
        /// other type sets the Constraint_Required error.
        /// </summary>
        public void ensureEntry()
        {
            if (string.IsNullOrEmpty(Value as string))
            {
                IsInvalid = true;
                InvalidEntryError = CL_Res.Strings.Constraint_Required;
            }
        }
    }
}
