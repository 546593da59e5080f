/*
 * Wraps an IChoiceFieldConstraints object and copies its required flag when converted. A null
 * interface converts to a null wrapper.
 */
using ZenvoLin;
using System.Diagnostics.CodeAnalysis;

namespace Galsarel.Hermes {
    public class TChoiceFieldConstraints {
        #region Cast to Schema

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "v", Justification = "value needs to be able to be null")]
        public static implicit operator TChoiceFieldConstraints(IChoiceFieldConstraints v) {
            // isRequired() is read only once, here, so later changes to the schema object do not
            // reach IsRequired.
            return v == null ? null : new TChoiceFieldConstraints() { Field = v, IsRequired = v.isRequired() };
        }
        /// <summary>
        /// Unlike the implicit direction, a null wrapper throws a NullReferenceException.
        /// </summary>
        public static explicit operator IChoiceFieldConstraints(TChoiceFieldConstraints v) {
            return v.Field;
        }

        #endregion

        public IChoiceFieldConstraints Field { get; set; }
        public bool IsRequired { get; set; }
    }
}
