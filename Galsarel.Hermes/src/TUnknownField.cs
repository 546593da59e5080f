namespace Galsarel.Hermes
{
    /// <summary>
    /// A field of a type no other wrapper takes: it keeps the edited value as given.
    /// </summary>
    public class TUnknownField : TFieldBase
    {
        public object Value { get; set; }

        public override void Parse(object value)
        {
            IsChanged = !Equals(Value, value);
            Value = value;
            DisplayValue = value == null ? null : value.ToString();
        }
    }
}
