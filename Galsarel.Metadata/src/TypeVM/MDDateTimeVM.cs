/*
 * Holds a date or date-time metadata field for editing: it is loaded from a TDateTimeField and
 * written back through that field's Parse method. Loading copies the value and name. For
 * read-write fields it also copies the date-only flag, the optional min and max bounds and the
 * required flag, and builds a tooltip describing the bounds. CheckValidity then tests, in order,
 * the required rule, whether DisplayValue parses as a date, and whether Value lies within the
 * bounds. Its messages show dates only or full date-times according to IsDateOnly.
 */
using Galsarel.Hermes;
using Galsarel.Metadata.Interfaces;
using System;
using System.Globalization;
using System.Windows.Controls;
using Galsarel.General.Resources;
using Galsarel.Metadata.UI.TypeUI;

namespace Galsarel.Metadata.TypeVM
{
    public class MDDateTimeVM : MDTypeBase, IMDDateTime  
    {
        #region Member Variables
        private bool m_isDateOnly;
        /// <summary>
        /// A new random identifier for each instance, returned by ID.
        /// </summary>
        private System.Guid m_id = System.Guid.NewGuid();
        private UserControl _preferredUI;
        #endregion

        #region Constructor
        public MDDateTimeVM()
        {
        }

        public MDDateTimeVM(TDateTimeField data) : this()
        {
            LoadData(data);
        }
        #endregion

        #region IMDR11n_DateTime Members
        public override System.Guid ID
        {
            get
            {
                return m_id;
            }
        }
        public DateTime? MinDate { get; set; }

        public DateTime? MaxDate { get; set; }

        public bool IsDateOnly
        {
            get
            {
                return m_isDateOnly;
            }
            set
            {
                m_isDateOnly = value;
                OnPropertyChanged("IsDateOnly");
            }
        }

        /// <summary>
        /// Evaluated on every read, so it gives the local time at the moment of access rather than
        /// a fixed value.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// The text that CheckValidity parses; when it is null, the format check is skipped.
        /// </summary>
        public string DisplayValue { get; set; }
        #endregion
        #region IMetadataType Members

        /// <summary>
        /// Runs in order. A failed required check returns early. A DisplayValue that does not parse
        /// under the current culture then gives a format error naming the short date pattern, plus
        /// the short time pattern unless IsDateOnly is set. Only a parsable or null DisplayValue
        /// moves on to the range check, which also requires Value to hold a DateTime.
        /// </summary>
        public override void CheckValidity()
        {
            IsInvalid = false;
            InvalidEntryError = "";

            if (this.IsRequired)
            {
                ensureEntry();
                if (IsInvalid)
                    return;
            }

            DateTime tempDT;
            if (this.DisplayValue != null && !System.DateTime.TryParse(DisplayValue, out tempDT))
            {
                IsInvalid = true;

                DateTimeFormatInfo fi = CultureInfo.CurrentCulture.DateTimeFormat;
                string displayFormat = fi.ShortDatePattern;
                InvalidEntryError = string.Format(Strings.Constraint_DateTimeBadFormat, displayFormat, IsDateOnly ? "" : fi.ShortTimePattern);
            }
            else
            {
                if (this.Value is DateTime)
                {
                    DateTime candidate = (DateTime)this.Value;


                    //  NOTE: Constraint values may be null
                    bool minError = MinDate != null ? candidate < (MinDate.Value) : false;
                    bool maxError = MaxDate != null ? candidate > (MaxDate.Value) : false;

                    this.IsInvalid = minError || maxError;

                    // Date-only fields format the bounds with ToShortDateString; otherwise the
                    // nullable bounds are formatted as full date-times.
                    if (IsDateOnly)
                    {
                        if (minError && maxError)
                        {
                            InvalidEntryError = string.Format(Galsarel.General.Resources.Strings.Constraint_DateTimeNotInRange, this.MinDate.Value.ToShortDateString(), this.MaxDate.Value.ToShortDateString());
                        }
                        else if (minError)
                        {
                            InvalidEntryError = string.Format(Galsarel.General.Resources.Strings.Constraint_DateTimeTooEarly, this.MinDate.Value.ToShortDateString());

                        }
                        else if (maxError)
                        {
                            InvalidEntryError = string.Format(Galsarel.General.Resources.Strings.Constraint_DateTimeTooLate, this.MaxDate.Value.ToShortDateString());
                        }
                    }
                    else
                    {
                        if (minError && maxError)
                        {
                            InvalidEntryError = string.Format(Galsarel.General.Resources.Strings.Constraint_DateTimeNotInRange, this.MinDate, this.MaxDate);
                        }
                        else if (minError)
                        {
                            InvalidEntryError = string.Format(Galsarel.General.Resources.Strings.Constraint_DateTimeTooEarly, this.MinDate);
                        }
                        else if (maxError)
                        {
                            InvalidEntryError = string.Format(Galsarel.General.Resources.Strings.Constraint_DateTimeTooLate, this.MaxDate);
                        }
                    }
                }
            }
        }

        public override bool CanHandle(object data)
        {
            if (data is TDateTimeRWField ||
                 data is TDateTimeField)
                return true;

            return false;
        }

        /// <summary>
        /// IsSet is raised for any date-time field, even one that carries no value, and Value is
        /// copied only when one is present.
        /// </summary>
        public override void LoadData(object data)
        {
            if (data is TDateTimeField)
            {
                TDateTimeField tField = data as TDateTimeField;

                IsSet = true;
                if (tField.Value != null)
                {
                    this.Value = tField.Value.Value;
                }

                this.m_Prompt = tField.DisplayName;
                this.m_Name = tField.DisplayName;

                // Only read-write fields carry constraints. Other fields count as date-only when
                // their display text contains no colon, for example text with no time part.
                if (tField is TDateTimeRWField)
                {
                    TDateTimeRWField tRWField = tField as TDateTimeRWField;
                    if (tRWField.Constraints != null)
                    {
                        IsDateOnly = tRWField.Constraints.IsDateOnly;
                        MaxDate = tRWField.Constraints.MaxDate;
                        MinDate = tRWField.Constraints.MinDate;

                        // Each later assignment overwrites the one before it. With both bounds the
                        // range message wins, with one bound that bound's message is used, and
                        // with none the tooltip is left unchanged.
                        if (IsDateOnly)
                        {
                            // this is a DateTime-The UI will sanitize it to DateOnly
                            if (MaxDate != null)
                            {
                                ValidEntryToolTip = string.Format(Galsarel.General.Resources.Strings.Validity_DateMax, MaxDate.Value.ToShortDateString());
                            }
                            if (MinDate != null)
                            {
                                ValidEntryToolTip = string.Format(Galsarel.General.Resources.Strings.Validity_DateMin, MinDate.Value.ToShortDateString());
                            }
                            if (MaxDate != null && MinDate != null)
                            {
                                ValidEntryToolTip = string.Format(Galsarel.General.Resources.Strings.Validity_DateRange, this.MinDate.Value.ToShortDateString(), this.MaxDate.Value.ToShortDateString());
                            }
                        }
                        else
                        {
                            if (MaxDate != null)
                            {
                                ValidEntryToolTip = string.Format(Galsarel.General.Resources.Strings.Validity_DateMax, MaxDate.ToString());
                            }
                            if (MinDate != null)
                            {
                                ValidEntryToolTip = string.Format(Galsarel.General.Resources.Strings.Validity_DateMin, MinDate.ToString());
                            }
                            if (MaxDate != null && MinDate != null)
                            {
                                ValidEntryToolTip = string.Format(Galsarel.General.Resources.Strings.Validity_DateRange, this.MinDate, this.MaxDate);
                            }
                        }
                        IsRequired = tRWField.Constraints.IsRequired;
                    }
                }
                else
                {
                    //  this is a TSharePointDateTime
                    IsDateOnly = !tField.DisplayValue.Contains(":");
                }
            }
        }

        /// <summary>
        /// Hands the current Value to the field's own Parse, and non-date inputs are ignored.
        /// </summary>
        public override void SaveData(object data)
        {
            if (data is TDateTimeField)
            {
                ((TDateTimeField)data).Parse(Value);
            }
        }

        public override UserControl PreferredUI
        {
            get
            {
                if(_preferredUI == null)
                {
                    _preferredUI = new MDDateTime();
                }
                return _preferredUI;
            }
        }

        /// <summary>
        /// Only a null Value counts as missing; any value that is set passes.
        /// </summary>
        public void ensureEntry()
        {
            if (Value == null)
            {
                IsInvalid = true;
                InvalidEntryError = Galsarel.General.Resources.Strings.Constraint_Required;
            }
        }

        /// <summary>
        /// Equal only when both values are DateTime and they compare equal. A null or non-date
        /// value on either side is never equal, and DateTime.Equals compares ticks without looking
        /// at Kind.
        /// </summary>
        public override bool IsEqual(IMetadataType obj)
        {
            if (!(obj.Value is DateTime) || !(Value is DateTime))
                return false;

            return ((DateTime)Value).Equals((DateTime)obj.Value);
        }
        #endregion
    }
}
