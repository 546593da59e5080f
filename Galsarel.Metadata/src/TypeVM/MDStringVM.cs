/*
 * Edits a text metadata field. LoadData copies the value, display name, length limits and required
 * flag from a TStringField, and enables editing only for a TStringRWField. SaveData passes Value
 * to the field's Parse. CheckValidity either reports length and filename errors or, when
 * ShouldSanitize is set, cuts an over-long value down instead of reporting anything. When Name
 * equals HermesManager.Instance.CurrentMetadataChallengeFieldNameForFilename, the text must also
 * pass IsValidAsFilename.
 */
using System;
using System.IO;
using Galsarel.Hermes;
using Galsarel.Metadata.Interfaces;
using Galsarel.Metadata.UI.TypeUI;
using System.Windows.Controls;

using CL_Res = Galsarel.General.Resources;
using System.ComponentModel;
using ZenvoLin;

namespace Galsarel.Metadata.TypeVM
{
    /// <summary>
    /// View Model for metadata string-type object.
    /// </summary>
    public class MDStringVM : MDTypeBase, IMDString
    {

        #region Constructors
        public MDStringVM() { }
        public MDStringVM(TStringField data) : this() { LoadData(data); }

        private Guid m_id = Guid.NewGuid();
        public override Guid ID { get { return m_id; } }

        #endregion
        
        #region metadata properties
        public bool IsMultiLine { get; set; }
        public int? MaxLength { get; set; }
        public int? MinLength { get; set; }
        #endregion

        /// <summary>
        /// Appended to a truncated value; its three characters count toward MaxLength.
        /// </summary>
        const string c_ellipses = "...";
        #region IMetadataType

        public override void CheckValidity()
        {
            IsInvalid = false;
            InvalidEntryError = "";

            // 1. IsRequired
            if (IsRequired)
            {
                EnsureEntry();
                if (IsInvalid) return;
            }

            // Length checks apply only to string values; any other Value passes unchecked.
            if (Value is string)
            {
                string str = Value as string;
                bool isTooSmall = false,
                     isTooBig = false, isNotValidPath = false;
                if (MinLength != null)
                    isTooSmall = str.Length < MinLength;
                if (MaxLength != null)
                    isTooBig = str.Length > MaxLength;

                // 16953
                // Do we restrict the characters for folder name?
                // Like file name we do restrict to only valid file name chars
                // Same equation here.
                if ( Name == HermesManager.Instance.CurrentMetadataChallengeFieldNameForFilename && !HermesManager.Instance.IsCurrentMetadataChallengeJustForOneFolder )
                {
                    // The text is trimmed first, so leading or trailing spaces don't fail the
                    // test. The test is skipped when IsCurrentMetadataChallengeJustForOneFolder is
                    // true.
                    isNotValidPath = !IsValidAsFilename(str.Trim());
                }

                // In sanitize mode only over-long text is handled; a value that is too short or
                // not a valid filename is neither reported nor changed.
                if (ShouldSanitize)
                {
                    if (isTooBig)
                    {
                        if (MaxLength != null)
                        {
                            // Example: MaxLength 10 and a 14-character value keep 7 characters
                            // plus "...", giving 10 characters. With MaxLength 2, which is below
                            // the ellipsis length, the value is cut to 2 characters with no
                            // ellipsis.
                            int maxLen = (int)MaxLength;
                            if (MaxLength >= c_ellipses.Length)
                                maxLen -= c_ellipses.Length;
                            str = str.Substring(0, maxLen);
                            // Writes the backing field m_Value directly rather than going through
                            // the Value property.
                            m_Value = (MaxLength >= c_ellipses.Length) ? str + c_ellipses : str;
                        }
                    }
                }
                else
                {
                    // Errors are checked in this order, so a length error hides an
                    // invalid-filename error.
                    IsInvalid = isTooSmall || isTooBig || isNotValidPath;
                    if (isTooSmall && isTooBig)
                        InvalidEntryError = string.Format(CL_Res.Strings.Constraint_StringOutOfRange, MinLength, MaxLength);
                    else if (isTooSmall)
                        InvalidEntryError = string.Format(CL_Res.Strings.Constraint_StringTooShort, MinLength);
                    else if (isTooBig)
                        InvalidEntryError = string.Format(CL_Res.Strings.Constraint_StringTooLong, MaxLength);
                    else if (isNotValidPath)
                        InvalidEntryError = string.Format(CL_Res.Strings.Constraint_StringNotValidFilename);
                }

            }
        }

        public override bool CanHandle(object data)
        {
            return (data is TStringField); 
        }
                
        public override void LoadData(object data)
        {
            if (data is TStringField)
            {
                TStringField strField = data as TStringField;
                Value = strField.Value;
                m_Prompt = strField.DisplayName;
                m_Name = strField.DisplayName;

                // attempt to block user editing of this Document Set title if its custom
                // this is, of course, a temporary solution
                IsEnabled = false;

                // Only a TStringRWField turns editing back on, so a plain TStringField stays
                // read-only.
                if (data is TStringRWField)
                {
                    TStringRWField strRWField = data as TStringRWField;

                    // attempt to block user editing of this Document Set title if its custom
                    // this is, of course, a temporary solution
                    IsEnabled = true;

                    if (strRWField != null && strRWField.Constraints != null)
                    {
                        MaxLength = strRWField.Constraints.MaxLength;
                        MinLength = strRWField.Constraints.MinLength;

                        // The range tooltip replaces the max-length one when both checks pass.
                        if (MaxLength != default(int))
                            ValidEntryToolTip = string.Format(CL_Res.Strings.Validity_StringMaxLength, MaxLength);
                        if ((MaxLength != default(int)) && (MinLength != default(int)))
                            ValidEntryToolTip = string.Format(CL_Res.Strings.Validity_StringLength, MinLength, MaxLength);
                        IsRequired = strRWField.Constraints.IsRequired;
                    }
                }
            }
        }

        public override void SaveData(object data)
        {
            if (data is TStringField)
            {
                TStringField strField = data as TStringField;
                strField.Parse(Value);
            }
        }

        /// <summary>
        /// Value is cast rather than converted, so it must be a string or null here.
        /// </summary>
        public SyncString GetSyncString()
        {
            return new SyncString((string)this.Value);
        }
        #endregion

        private UserControl _preferredUI;
        public override UserControl PreferredUI
        {
            get
            {
                // By default, return type mapped to base class.
                if (_preferredUI == null)
                    _preferredUI = new MDString();
                return _preferredUI;
            }
        }

        /// <summary>
        /// Fails for a null, empty or non-string Value; whitespace-only text counts as an entry.
        /// </summary>
        public void EnsureEntry()
        {
            // Preemptive check for SPUrls; since the string will actually be initialized to be non-empty.
            if (string.IsNullOrEmpty(Value as string))
            {
                IsInvalid = true;
                InvalidEntryError = CL_Res.Strings.Constraint_Required;
            }
        }

        #region operator
        /// <summary>
        /// Uses an ordinal, case-sensitive match. Returns false whenever obj.Value is not a string,
        /// even when both Values are null.
        /// </summary>
        public override bool IsEqual(IMetadataType obj)
        {
            return (obj.Value is string) && string.Equals(this.Value as string, obj.Value as string);
        }
        #endregion

        #region Taken from Utility
        /// <summary>
        /// Checks every rule, and any failure makes the name invalid. The name must be non-empty,
        /// at most 120 characters, free of Path.GetInvalidFileNameChars and of "..", must not start
        /// or end with a dot, and must contain no slash, backslash, '#', '%' or '&amp;'. Example:
        /// "Q1 report" passes, while "a..b" and "R&amp;D" fail.
        /// </summary>
        private static bool IsValidAsFilename(string s)
        {
            bool Valid = true;

            if (s.Length == 0)
                Valid = false;

            if (s.Length > 120)
                Valid = false;

            if (s.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                Valid = false;

            if (s.IndexOf("..") >= 0)
                Valid = false;

            if (s.StartsWith(".") || s.EndsWith("."))
                Valid = false;

            if (s.IndexOfAny("/\\".ToCharArray()) >= 0)
                Valid = false;

            if (s.IndexOfAny("#%&".ToCharArray()) >= 0)
                Valid = false;

            return Valid;
        }
        #endregion

    }
}
