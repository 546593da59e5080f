/*
 * Wraps an IChoiceField schema object, or stands alone with its own list of choice nodes. Parse
 * turns a ChoiceTagNodeList into a ChoiceNodeList. Assigning Value also sets IsChanged and
 * rebuilds the semicolon-joined display text.
 */
using System;
using System.Text;
using System.Linq;

using ZenvoLin;
using Galsarel.General.Controls;

namespace Galsarel.Hermes {
    public class TChoiceField : TFieldBase {

        #region Cast to Schema

        /// <summary>
        /// The new wrapper starts with a null Value; only the schema object is attached.
        /// </summary>
        public static implicit operator TChoiceField(IChoiceField v) {
            return new TChoiceField() { Field = v };
        }
        public static explicit operator IChoiceField(TChoiceField v) {
            return (IChoiceField)v.Field;
        }

        #endregion

        #region Parse

        public override void Parse(object value) {

            // Input of any other type is ignored, and Value stays as it was.
            if (value is ChoiceTagNodeList) {
                var tagnodes = value as ChoiceTagNodeList;
                var listnodes = new ChoiceNodeList();

                listnodes.Add(tagnodes);

                Value = listnodes;
            }
        }

        #endregion

        #region Value

        protected ChoiceNodeList _value;
        public virtual ChoiceNodeList Value {
            get { return this._value; }
            set {
                // Computed before _value is overwritten, so assigning the same list again sets
                // IsChanged back to false.
                this.IsChanged = _value != value;
                this._value = value;
                this.DisplayValue = this.GetDisplayValue(value);
            }
        }

        /// <summary>
        /// Contents "Red" and "Blue" give "Red; Blue"; a null list gives "". Each node's Content
        /// must be a TSetValue, or the cast throws.
        /// </summary>
        private string GetDisplayValue(ChoiceNodeList list) {
            if (list == null) return "";

            StringBuilder sb = new StringBuilder();

            if (list.Count > 0)
                sb.Append(((TSetValue)list[0].Content).Value);
            foreach (ChoiceNode node in list.Skip(1))
                sb.Append("; " + ((TSetValue)node.Content).Value);

            return sb.ToString().Trim();
        }

        #endregion
    }
}
