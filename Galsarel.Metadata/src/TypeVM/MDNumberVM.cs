/*
 * Edits a floating-point metadata field. LoadData copies the value and display name from a
 * TNumberField and, for a TNumberRWField, its range, increment and required flag. CheckValidity
 * tests the current Value against those settings, and SaveData passes Value to the field's Parse.
 * Value holds either a double loaded from the field or text typed by the user. LoadData turns
 * infinite bounds from the field into null, which the checks and tooltips treat as no bound.
 */
using System;
using Galsarel.Hermes;
using Galsarel.Metadata.Interfaces;
using Galsarel.Metadata.UI.TypeUI;
using System.Windows.Controls;

using CL_Res = Galsarel.General.Resources;
using System.ComponentModel;

namespace Galsarel.Metadata.TypeVM
{
    public class MDNumberVM : MDTypeBase, IMDNumber
    {
        #region Constructors
        public MDNumberVM() { }
        public MDNumberVM(TNumberField data) : this() { LoadData(data); }

        private Guid m_id = Guid.NewGuid();
        public override Guid ID { get { return m_id; } }
        #endregion

        #region Metadata Properties
        /// <summary>
        /// Increment is stored but not used by the checks in this class.
        /// </summary>
        public double? Increment { get; set; }
        public double? MaxValue { get; set; }
        public double? MinValue { get; set; }
        #endregion

        #region MDTypeBase Methods
        public override void CheckValidity()
        {
            double val = 0;

            IsInvalid = false;
            InvalidEntryError = "";

            // 1. IsRequired
            if (IsRequired)
            {
                ensureEntry();
                if (IsInvalid) return;
            }

            // With no entry and no requirement, the value is valid and the range is not checked.
            if (Value == null)
                return;

            // 2. Get the numeric value of the string.
            if (Value is string)
            {
                // A blank string ends the check as valid; IsRequired has already been handled
                // above.
                if (string.IsNullOrWhiteSpace(Value as string))
                {
                    val = Double.NaN;
                    return;
                }
                else if (false == Double.TryParse(Value as string, out val))
                {
                    // Double.TryParse reads the text with the current culture's number format, and
                    // text it rejects, such as "abc", produces the Constraint_NotValidNumber
                    // error.
                    IsInvalid = true;
                    InvalidEntryError = string.Format(CL_Res.Strings.Constraint_NotValidNumber);
                    return;
                }
            }
            // Any other type of Value, such as an int, leaves val at 0 for the range check.
            if (Value is double)
                val = (double)Value;

            // 3. Check against range values.
            bool isTooSmall = false,
                 isTooBig = false;
            // Example: MinValue 0.5, MaxValue 2.5 and Value "3" give val 3 and isTooBig true, so
            // the error is Constraint_NumberTooLarge with 2.5.
            if (MinValue != null)
                isTooSmall = val < MinValue;
            if (MaxValue != null)
                isTooBig = val > MaxValue;

            // Handle case where both Min and Max are equal to zero.
            if ((MinValue != null) && (MaxValue != null) && (MinValue == MaxValue) && (MinValue == 0))
            {
                // A 0..0 range is read as unconstrained, so any number passes.
                isTooSmall = false;
                isTooBig = false;
            }

            IsInvalid = isTooSmall || isTooBig;
            // Both flags are set together only when MinValue is greater than MaxValue.
            if (isTooSmall && isTooBig)
                InvalidEntryError = string.Format(CL_Res.Strings.Constraint_NumberNotInRange, MinValue, MaxValue);
            else if (isTooSmall)
                InvalidEntryError = string.Format(CL_Res.Strings.Constraint_NumberTooSmall, MinValue);
            else if (isTooBig)
                InvalidEntryError = string.Format(CL_Res.Strings.Constraint_NumberTooLarge, MaxValue);
        }

        public override bool CanHandle(object data)
        {
            return (data is TNumberRWField) || (data is TNumberField);
        }
        
        public override void LoadData(object data)
        {
            if (data is TNumberField)
            {
                TNumberField numField = data as TNumberField;
                // A NaN field value means no number, so Value is left as it was rather than set to
                // NaN.
                if(!double.IsNaN(numField.Value))
                    Value = numField.Value;
                m_Prompt = numField.DisplayName;
                m_Name = numField.DisplayName;
                if (data is TNumberRWField)
                {
                    TNumberRWField numRWField = data as TNumberRWField;
                    if (numRWField != null  && numRWField.Constraints != null)
                    {
                        MaxValue = numRWField.Constraints.MaxValue;
                        MinValue = numRWField.Constraints.MinValue;
                        Increment = numRWField.Constraints.Increment;

                        // CR . The SPNumber.MinNumber and MaxNumber can sometimes be "-infinity".  SPWeb class
                        // provides it's own representation of these as double.NegInfinity, double.PosInfinity, respectively.
                        // Schemas reader takes care of internal representation. Here we handle the string value top.
                        if (double.IsPositiveInfinity((double)MaxValue) == true)
                        {
                            // An infinite bound becomes null, meaning that side is unbounded; it
                            // is then neither checked nor shown in a tooltip.
                            MaxValue = null;
                        }
                        if (double.IsNegativeInfinity((double)MinValue) == true)
                        {
                            MinValue = null;
                        }

                        // The range tooltip replaces the max-only one when both bounds remain.
                        if (MaxValue != null)
                            ValidEntryToolTip = string.Format(CL_Res.Strings.Validity_NumberMax, MaxValue);
                        if ((MaxValue != null) && (MinValue != null))
                            ValidEntryToolTip = string.Format(CL_Res.Strings.Validity_NumberRange, MinValue, MaxValue);
                        IsRequired = numRWField.Constraints.IsRequired;
                    }
                }
            }
        }

        public override void SaveData(object data)
        {
            if (data is TNumberField)
            {
                TNumberField numField = data as TNumberField;
                // A blank entry is no number and is saved as NaN, as for null.
                numField.Parse((Value is string) && string.IsNullOrWhiteSpace(Value as string) ? null : Value);
            }
        }
        #endregion

        #region UI implementation
        private UserControl _preferredUI;
        public override UserControl PreferredUI
        {
            get
            {
                // By default, return type mapped to base class.
                if (_preferredUI == null)
                    _preferredUI = new MDNumber();
                return _preferredUI;
            }
        }

        /// <summary>
        /// Fails for null or a blank string. It only sets the error and never clears it, so it
        /// relies on the reset that CheckValidity does first.
        /// </summary>
        public void ensureEntry()
        {
            if (Value == null)
            {
                IsInvalid = true;
                InvalidEntryError = CL_Res.Strings.Constraint_Required;
            }
            if (Value is string && string.IsNullOrWhiteSpace((string)Value))
            {
                IsInvalid = true;
                InvalidEntryError = CL_Res.Strings.Constraint_Required;
            }
        } 
        #endregion

        #region operators
        /// <summary>
        /// Both sides are turned into doubles, either parsed from a string or taken from a stored
        /// double; a null or other-typed Value stays NaN. When both sides are numbers they compare
        /// numerically, so "2" equals 2.0. Otherwise the result is true only when both Values are
        /// null.
        /// </summary>
        public override bool IsEqual(IMetadataType obj)
        {
            double objVal = Double.NaN, thisVal = Double.NaN;
            if (obj.Value is string)
                Double.TryParse(obj.Value as string, out objVal);
            else if (obj.Value is double)
                objVal = (double)obj.Value;

            if (this.Value is string)
                Double.TryParse(this.Value as string, out thisVal);
            else if (this.Value is double)
                thisVal = (double)this.Value;

            if (!Double.IsNaN(objVal) && !Double.IsNaN((thisVal)))
                return (objVal == thisVal);
            return ((obj.Value == null) && (this.Value == null));
        } 
        #endregion
    }
}
