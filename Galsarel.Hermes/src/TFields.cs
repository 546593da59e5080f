/*
 * Wraps the engine's typed fields and their helper values. Each implicit conversion builds a
 * wrapper and reads the engine's current value into Value. The Value setter records in IsChanged
 * whether the value differed and refreshes DisplayValue. Parse turns an edited object into a
 * Value. Constraint wrappers copy the engine's required flag and, for some types, bounds.
 * TField_List picks the read-write wrapper whenever the engine offers one, and TContentType fills
 * such a list through a field visitor.
 */
using System;
using System.Collections.Generic;
using ZenvoLin;
using ZenvoLin.Client.Extensions;
using Galsarel.Hermes.Interfaces;

namespace Galsarel.Hermes
{
    /// <summary>
    /// Read-only wrappers of the engine's typed fields: the value is copied at conversion, Parse
    /// takes an edited value, and the read-write subclasses write it back on Commit.
    /// </summary>
    public class TStringField : TFieldBase
    {
        public static implicit operator TStringField(IStringField v)
        {
            // The object initializer assigns through the Value setter, so DisplayValue is filled
            // as well.
            return new TStringField() { Field = v, Value = v.getValue().std_str() };
        }

        protected string _value;
        public string Value
        {
            get { return _value; }
            // Each assignment recomputes IsChanged from the previous value alone, so assigning the
            // same string again leaves it false.
            set { IsChanged = _value != value; _value = value; DisplayValue = value; }
        }

        /// <summary>
        /// Any input that is not a string, such as an int, becomes null through the as cast and
        /// clears the value.
        /// </summary>
        public override void Parse(object value) { Value = value as string; }
    }

    public class TNumberField : TFieldBase
    {
        public static implicit operator TNumberField(INumberField v)
        {
            return new TNumberField() { Field = v, Value = v.getValue() };
        }

        /// <summary>
        /// NaN stands for no number until a value is set or parsed.
        /// </summary>
        protected double _value = double.NaN;
        public double Value
        {
            get { return _value; }
            // double.Equals is used because NaN != NaN is true; Equals treats NaN as equal to NaN,
            // so clearing an already empty field is not counted as a change.
            set { IsChanged = !_value.Equals(value); _value = value; DisplayValue = value.ToString(); }
        }

        /// <summary>
        /// Null clears to NaN. Strings are parsed with the current culture, and bad text makes
        /// Convert throw FormatException.
        /// </summary>
        public override void Parse(object value) { Value = value == null ? double.NaN : Convert.ToDouble(value); }
    }

    public class TIntField : TFieldBase
    {
        public static implicit operator TIntField(IIntField v)
        {
            return new TIntField() { Field = v, Value = v.getValue() };
        }

        protected int _value;
        public int Value
        {
            get { return _value; }
            set { IsChanged = _value != value; _value = value; DisplayValue = value.ToString(); }
        }

        /// <summary>
        /// Null leaves the current value untouched. Convert.ToInt32 rounds a double to the nearest
        /// even number, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public override void Parse(object value) { if (value != null) Value = Convert.ToInt32(value); }
    }

    public class TBoolField : TFieldBase
    {
        public static implicit operator TBoolField(IBoolField v)
        {
            return new TBoolField() { Field = v, Value = v.getValue() };
        }

        protected bool _value;
        public bool Value
        {
            get { return _value; }
            set { IsChanged = _value != value; _value = value; DisplayValue = value.ToString(); }
        }

        /// <summary>
        /// Null leaves the value unchanged. Convert.ToBoolean accepts "true" or "False" in any
        /// case, and any nonzero number gives true.
        /// </summary>
        public override void Parse(object value) { if (value != null) Value = Convert.ToBoolean(value); }
    }

    public class TDateTimeField : TFieldBase
    {
        public static implicit operator TDateTimeField(IDateTimeField v)
        {
            // The engine date is shifted to local time through HermesManager. A null engine date
            // still yields a TDateTime wrapper whose Value is null, not a null wrapper.
            return new TDateTimeField() { Field = v, Value = new TDateTime(v.getValue() == null ? (DateTime?)null : HermesManager.Instance.ToLocalTime(v.getValue().ToDateTime())) };
        }

        protected TDateTime _value;
        public TDateTime Value
        {
            get { return _value; }
            set { IsChanged = _value != value; _value = value; DisplayValue = value == null ? null : value.ToString(); }
        }

        /// <summary>
        /// Anything that is not a DateTime gives a wrapper with an empty Value. No time-zone
        /// conversion is done here.
        /// </summary>
        public override void Parse(object value) { Value = new TDateTime(value as DateTime?); }
    }

    public class TMetaLinkField : TFieldBase
    {
        public static implicit operator TMetaLinkField(IMetaLinkField v)
        {
            // A null engine link leaves Value null, so DisplayValue is null too.
            return new TMetaLinkField() { Field = v, Value = v.getValue() == null ? null : new TMetaLink(v.getValue()) };
        }

        protected TMetaLink _value;
        public TMetaLink Value
        {
            get { return _value; }
            // The static object.Equals handles a null on either side before calling the link's own
            // Equals.
            set { IsChanged = !Equals(_value, value); _value = value; DisplayValue = value == null ? null : value.Url; }
        }

        /// <summary>Takes the link's URL as text; a null value clears the link.</summary>
        public override void Parse(object value)
        {
            if (value == null) { Value = null; return; }
            // The current display name is carried over, so parsing replaces only the URL.
            var link = new TMetaLink() { DisplayName = _value == null ? null : _value.DisplayName };
            link.TryParse(value.ToString());
            Value = link;
        }

        /// <summary>
        /// Behaves exactly like Parse, so a null url clears the whole link.
        /// </summary>
        public void setUrl(string url) { Parse(url); }

        /// <summary>Names the link; without a link there is nothing to name.</summary>
        public void setDisplayName(string displayName) { if (_value != null) { IsChanged |= _value.DisplayName != displayName; _value.DisplayName = displayName; } }
    }

    public class TVersionField : TFieldBase
    {
        public static implicit operator TVersionField(IVersionField v)
        {
            // The explicit TVersion conversion maps a null engine version to null.
            return new TVersionField() { Field = v, Value = (TVersion)v.getValue() };
        }

        protected TVersion _value;
        public TVersion Value
        {
            get { return _value; }
            set { IsChanged = !Equals(_value, value); _value = value; DisplayValue = value == null ? null : value.ToString(); }
        }

        /// <summary>
        /// Version.Parse throws on text it cannot read, for example "1", which has fewer than two
        /// parts.
        /// </summary>
        public override void Parse(object value) { Value = value == null ? null : TVersion.Parse(value.ToString()); }
    }

    /// <summary>A date that may be empty; as an engine date it gives the parts of Value.</summary>
    public class TDateTime : IDateTime
    {
        public TDateTime(DateTime? value) { Value = value; }

        public DateTime? Value { get; set; }

        public static explicit operator TDateTime(DateTime value) { return new TDateTime(value); }

        /// <summary>
        /// This and every getter below read Value.Value, which throws InvalidOperationException
        /// when the date is empty. Check Value.HasValue first.
        /// </summary>
        public DateTime ToDateTime() { return Value.Value; }

        public override int getYear() { return Value.Value.Year; }
        public override IDateTime.Month getMonth() { return (IDateTime.Month)Value.Value.Month; }
        public override int getDay() { return Value.Value.Day; }
        public override int getHour() { return Value.Value.Hour; }
        public override int getMinute() { return Value.Value.Minute; }
        public override int getSecond() { return Value.Value.Second; }

        /// <summary>
        /// An empty date prints as an empty string, so the field shows nothing instead of a default
        /// date. Non-empty dates use the current culture's format.
        /// </summary>
        public override string ToString() { return Value.HasValue ? Value.Value.ToString() : string.Empty; }
    }

    /// <summary>A version number (major.minor.build.revision) that converts to and from the engine's.</summary>
    public class TVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Build { get; set; }
        public int Revision { get; set; }

        public static explicit operator TVersion(IVersion v)
        {
            return v == null ? null : new TVersion() { Major = v.getMajor(), Minor = v.getMinor(), Build = v.getBuild(), Revision = v.getRevision() };
        }

        public static implicit operator IVersion(TVersion v)
        {
            // The engine view keeps a reference to this TVersion and reads its properties on each
            // call, so later edits to the parts show through it.
            return v == null ? null : new EngineVersion(v);
        }

        public static TVersion Parse(string s)
        {
            var v = Version.Parse(s);
            // Version reports an omitted build or revision as -1, and Math.Max turns that into 0.
            // For example, "3.1" becomes 3.1.0.0.
            return new TVersion() { Major = v.Major, Minor = v.Minor, Build = Math.Max(v.Build, 0), Revision = Math.Max(v.Revision, 0) };
        }

        public override bool Equals(object obj)
        {
            return obj is TVersion o && o.Major == Major && o.Minor == Minor && o.Build == Build && o.Revision == Revision;
        }

        /// <summary>
        /// Hashing the formatted string gives versions with the same four parts the same hash,
        /// consistent with Equals.
        /// </summary>
        public override int GetHashCode() { return ToString().GetHashCode(); }

        public override string ToString() { return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Revision); }

        private class EngineVersion : IVersion
        {
            private readonly TVersion m_version;
            public EngineVersion(TVersion version) { m_version = version; }
            public override int getMajor() { return m_version.Major; }
            public override int getMinor() { return m_version.Minor; }
            public override int getBuild() { return m_version.Build; }
            public override int getRevision() { return m_version.Revision; }
        }
    }

    /// <summary>One value of a choice field's value set.</summary>
    public class TSetValue
    {
        public int Id { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Returns Value so that controls listing set values display its text.
        /// </summary>
        public override string ToString() { return Value; }
    }

    public class TStringFieldConstraints
    {
        public static implicit operator TStringFieldConstraints(IStringFieldConstraints v)
        {
            // Only IsRequired is copied from the engine, so MaxLength and MinLength stay null
            // here.
            return v == null ? null : new TStringFieldConstraints() { Field = v, IsRequired = v.isRequired() };
        }

        public IStringFieldConstraints Field { get; set; }
        public bool IsRequired { get; set; }
        /// <summary>Null where the engine sets no bound.</summary>
        public int? MaxLength { get; set; }
        public int? MinLength { get; set; }
    }

    public class TNumberFieldConstraints
    {
        public static implicit operator TNumberFieldConstraints(INumberFieldConstraints v)
        {
            // As with strings, only IsRequired is copied, and the numeric bounds and increment
            // remain null.
            return v == null ? null : new TNumberFieldConstraints() { Field = v, IsRequired = v.isRequired() };
        }

        public INumberFieldConstraints Field { get; set; }
        public bool IsRequired { get; set; }
        /// <summary>Null where the engine sets no bound.</summary>
        public double? MaxValue { get; set; }
        public double? MinValue { get; set; }
        public double? Increment { get; set; }
    }

    public class TIntFieldConstraints
    {
        public static implicit operator TIntFieldConstraints(IIntFieldConstraints v)
        {
            // Unlike the string and number wrappers, this one copies the bounds and the increment
            // from the engine as well.
            return v == null ? null : new TIntFieldConstraints() { Field = v, IsRequired = v.isRequired(), MaxValue = v.getMaxValue(), MinValue = v.getMinValue(), Increment = v.getIncrement() };
        }

        public IIntFieldConstraints Field { get; set; }
        public bool IsRequired { get; set; }
        public int? MaxValue { get; set; }
        public int? MinValue { get; set; }
        public uint? Increment { get; set; }
    }

    public class TBoolFieldConstraints
    {
        public static implicit operator TBoolFieldConstraints(IBoolFieldConstraints v)
        {
            return v == null ? null : new TBoolFieldConstraints() { Field = v, IsRequired = v.isRequired() };
        }

        public IBoolFieldConstraints Field { get; set; }
        public bool IsRequired { get; set; }
    }

    public class TDateTimeFieldConstraints
    {
        public static implicit operator TDateTimeFieldConstraints(IDateTimeFieldConstraints v)
        {
            return v == null ? null : new TDateTimeFieldConstraints()
            {
                Field = v,
                IsRequired = v.isRequired(),
                IsDateOnly = v.getIsDateOnly(),
                MinDate = v.getMinDate() == null ? (DateTime?)null : v.getMinDate().ToDateTime(),
                MaxDate = v.getMaxDate() == null ? (DateTime?)null : v.getMaxDate().ToDateTime()
            };
        }

        public IDateTimeFieldConstraints Field { get; set; }
        public bool IsRequired { get; set; }
        public bool IsDateOnly { get; set; }
        public DateTime? MinDate { get; set; }
        public DateTime? MaxDate { get; set; }
    }

    /// <summary>
    /// The fields of a content type as wrappers: a field with a writable form is kept as its
    /// read-write wrapper, so edits can be committed.
    /// </summary>
    public class TField_List : List<ITField>
    {
        /// <summary>
        /// Each overload prefers the writable form. When getRWField returns one, the read-write
        /// wrapper is stored; otherwise the read-only wrapper is built from the field itself.
        /// </summary>
        public void Add(IStringField f) { var rw = f.getRWField(); Add(rw != null ? (TStringRWField)rw : (TStringField)f); }
        public void Add(INumberField f) { var rw = f.getRWField(); Add(rw != null ? (TNumberRWField)rw : (TNumberField)f); }
        public void Add(IIntField f) { var rw = f.getRWField(); Add(rw != null ? (TIntRWField)rw : (TIntField)f); }
        public void Add(IBoolField f) { var rw = f.getRWField(); Add(rw != null ? (TBoolRWField)rw : (TBoolField)f); }
        public void Add(IDateTimeField f) { var rw = f.getRWField(); Add(rw != null ? (TDateTimeRWField)rw : (TDateTimeField)f); }
        public void Add(IMetaLinkField f) { var rw = f.getRWField(); Add(rw != null ? (TMetaLinkRWField)rw : (TMetaLinkField)f); }
        public void Add(IVersionField f) { var rw = f.getRWField(); Add(rw != null ? (TVersionRWField)rw : (TVersionField)f); }
        public void Add(IChoiceField f) { var rw = f.getRWField(); Add(rw != null ? (TChoiceRWField)rw : (TChoiceField)f); }
    }

    /// <summary>A content type by name, with its fields keyed by display name in visit order.</summary>
    public class TContentType
    {
        public static explicit operator TContentType(IContentType v)
        {
            // The visitor collects the wrappers while the engine walks the type's fields, and
            // their order is kept below.
            var visitor = new TFieldVisitor();
            v.visitFields(visitor);
            var ctype = new TContentType() { Field = v, Name = v.getName().std_str() };
            foreach (var f in visitor.Fields)
                ctype.Fields.Add(new KeyValuePair<string, ITField>(f.DisplayName, f));
            return ctype;
        }

        public IContentType Field { get; set; }
        public string Name { get; set; }
        public List<KeyValuePair<string, ITField>> Fields { get; } = new List<KeyValuePair<string, ITField>>();
    }
}
