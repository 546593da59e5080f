/*
 * Base for field wrappers. While a schema IField is attached, DisplayName, DisplayValue and
 * Validator read through to it; otherwise they return locally stored values. Setters always write
 * the local copy, so anything set while a Field is attached stays hidden until Field is null
 * again.
 */
using ZenvoLin;
using Galsarel.Hermes.Interfaces;
using System;

namespace Galsarel.Hermes {
    public abstract class TFieldBase : ITField, IDisposable {

        protected string m_displayName;
        protected string m_displayValue;

        private IField _field;
        protected IField Field {
            get { return _field; }
            set { _field = value; }
        }

        public string DisplayName {
            get { return Field != null ? Field.getDisplayName().std_str() : m_displayName; }
            set { m_displayName = value; }
        }

        public string DisplayValue {
            get { return Field != null ? Field.getDisplayValue().std_str() : m_displayValue; }
            set { m_displayValue = value; }
        }

        public IFieldValidator Validator {
            // With no attached field there is no validator, so callers must handle null.
            get { return Field != null ? Field.getValidator() : null; }
        }

        public bool IsChanged {
            get;
            set;
        }

        public bool IsRequired {
            get;
            set;
        }

        public bool IsInvalid {
            get;
            set;
        }

        public virtual void Commit() { }
        public virtual void Parse(object value) { }
        public virtual void Dispose() { }

        /// <summary>
        /// Throws ArgumentException only when a Field is attached, for example "When associated
        /// with an IChoiceField type, Value is readonly."
        /// </summary>
        protected void NoSetWithField(string itype, string field) {
            if (Field != null) throw new System.ArgumentException(String.Format("When associated with an {0} type, {1} is readonly.", itype, field));
        }
    }
}
