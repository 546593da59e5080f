/*
 * Wraps a read-write meta-link field. Converting from IMetaLinkRWField copies the link's URL and
 * display name into a new TMetaLink, Constraints come from the wrapped field when one is attached,
 * and Commit writes _value back.
 */
using ZenvoLin;

namespace Galsarel.Hermes
{
    public class TMetaLinkRWField : TMetaLinkField
    {
        public static implicit operator TMetaLinkRWField(IMetaLinkRWField v)
        {
            // A null link becomes a TMetaLink with empty Url and DisplayName rather than a null
            // Value.
            return new TMetaLinkRWField() { Field = v, Value = new TMetaLink() { Url = v.getValue() == null ? string.Empty : v.getValue().getUrl().std_str(), DisplayName = v.getValue() == null ? string.Empty : v.getValue().getDisplayName().std_str() } };
        }

        public static explicit operator IMetaLinkRWField(TMetaLinkRWField v)
        {
            return (IMetaLinkRWField)v.Field;
        }

        private TMetaLinkFieldConstraints _constraints;
        public TMetaLinkFieldConstraints Constraints
        {
            get
            {
                if (Field != null)
                    return (TMetaLinkFieldConstraints)((IMetaLinkRWField)Field).getConstraints();
                return this._constraints;
            }
            set
            {
                _constraints = value;
            }
        }

        public override void Commit()
        {
            if (Field != null)
            {
                ((IMetaLinkRWField)Field).setValue(_value);
            }
        }
    }
}
