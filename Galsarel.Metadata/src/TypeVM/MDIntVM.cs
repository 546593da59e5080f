/*
 * Wraps an integer metadata field for editing. LoadData copies the value and display name from a
 * TIntField and, for a TIntRWField, its range, increment and required flag. CheckValidity tests
 * the current Value against those settings and accepts Value either as text or as an int. SaveData
 * hands Value back through the field's Parse. CheckValidity clears IsInvalid and InvalidEntryError
 * at the start of each run, so it must be run again after Value changes to refresh the error
 * state.
 */
using System;
using Galsarel.Hermes;
using Galsarel.Metadata.Interfaces;
using Galsarel.Metadata.UI.TypeUI;
using System.Windows.Controls;

using CL_Res = Galsarel.General.Resources;

namespace Galsarel.Metadata.TypeVM
{
    public class MDIntVM : MDTypeBase, IMDInt
    {
        public MDIntVM() { }
        public MDIntVM(TIntField data) : this() { LoadData(data); }

        /// <summary>
        /// Generated once per instance, so two view models over the same field still have different
        /// IDs.
        /// </summary>
        private Guid m_id = Guid.NewGuid();
        public override Guid ID { get { return m_id; } }

        public uint? Increment { get; set; }
        public int? MaxValue { get; set; }
        public int? MinValue { get; set; }

        #region MDTypeBase methods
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

            // 2. Get the numeric value of the string.
            int val = 0;
            // A blank string counts as no entry and is valid here; when IsRequired is set,
            // ensureEntry has already rejected it above.
            if ((Value is string) && string.IsNullOrWhiteSpace(Value as string))
                return;
            if ((Value is string) && (false == Int32.TryParse(Value as string, out val)))
            {
                IsInvalid = true;
                InvalidEntryError = string.Format( CL_Res.Strings.Constraint_NotValidNumber);
                return;
            }
            // If Value is neither a string nor an int, val stays 0 and 0 is what gets
            // range-checked.
            if (Value is int)
                val = (int)Value;

            // 3. Check against range values.
            bool isTooSmall = false,
                 isTooBig = false;
            // A null bound leaves its flag false. Example: MinValue 1, MaxValue 10 and Value "12"
            // give val 12 and isTooBig true, so the error is Constraint_NumberTooLarge with 10.
            if (MinValue != null)
                isTooSmall = val < MinValue;
            if (MaxValue != null)
                isTooBig = val > MaxValue;

            // Handle case where both Min and Max are equal to zero.
            if ((MinValue != null) && (MaxValue != null) && (MinValue == MaxValue) && (MinValue == 0))
            {
                // A 0..0 range is treated as no range, so a value such as -5 passes instead of
                // failing against both bounds.
                isTooSmall = false;
                isTooBig = false;
            }

            IsInvalid = isTooSmall || isTooBig;
            // Both flags are true together only when MinValue is greater than MaxValue, for
            // example a range of 10..5 with val 7.
            if (isTooSmall && isTooBig)
                InvalidEntryError = string.Format(CL_Res.Strings.Constraint_NumberNotInRange, MinValue, MaxValue);
            else if (isTooSmall)
                InvalidEntryError = string.Format(CL_Res.Strings.Constraint_NumberTooSmall, MinValue);
            else if (isTooBig)
                InvalidEntryError = string.Format(CL_Res.Strings.Constraint_NumberTooLarge, MaxValue);
        }

        public override bool CanHandle(object data)
        {
            return (data is TIntRWField) || (data is TIntField);
        }
        
        /// <summary>
        /// Only TIntField data is read; any other object leaves the view model unchanged. Prompt
        /// and Name both take DisplayName.
        /// </summary>
        public override void LoadData(object data)
        {
            if (data is TIntField)
            {
                TIntField intField = data as TIntField;
                Value = intField.Value;
                m_Prompt = intField.DisplayName;
                m_Name = intField.DisplayName;
                if (intField is TIntRWField)
                {
                    TIntRWField intRwField = (intField as TIntRWField);
                    if (intRwField.Constraints != null)
                    {
                        MaxValue = intRwField.Constraints.MaxValue;
                        MinValue = intRwField.Constraints.MinValue;
                        Increment = intRwField.Constraints.Increment;

                        // The range tooltip is assigned after the max-only tooltip, so it replaces
                        // that tooltip whenever both checks pass.
                        if (MaxValue != default(int))
                            ValidEntryToolTip = string.Format(CL_Res.Strings.Validity_NumberMax, MaxValue);
                        if ((MaxValue != default(int)) && (MinValue != default(int)))
                            ValidEntryToolTip = string.Format(CL_Res.Strings.Validity_NumberRange, MinValue, MaxValue);
                        IsRequired = intRwField.Constraints.IsRequired;
                    }
                }
            }
        }

        public override void SaveData(object data)
        {
            if (data is TIntField)
            {
                TIntField intField = data as TIntField;
                // A blank entry is no number, so the field keeps its value, as for null.
                intField.Parse((Value is string) && string.IsNullOrWhiteSpace(Value as string) ? null : Value);
            }
        }
        #endregion

        private UserControl _preferredUI;
        /// <summary>
        /// The MDInt control is created on first access, and the same instance is returned on every
        /// later read.
        /// </summary>
        public override UserControl PreferredUI
        {
            get
            {
                // By default, return type mapped to base class.
                if (_preferredUI == null)
                    _preferredUI = new MDInt();
                return _preferredUI;
            }
        }

        /// <summary>
        /// Sets the Constraint_Required error when Value is null or a blank string. It never clears
        /// IsInvalid, so it relies on the reset that CheckValidity does first.
        /// </summary>
        public void ensureEntry()
        {
            if (Value == null)
            {
                IsInvalid = true;
                InvalidEntryError = CL_Res.Strings.Constraint_Required;
            }

            if (Value is string && string.IsNullOrWhiteSpace(Value as string))
            {
                IsInvalid = true;
                InvalidEntryError = CL_Res.Strings.Constraint_Required;
            }
        }
    }
}
