/*
 * Wraps an IVersionFieldConstraints object and records its isRequired() result when converted. A
 * null interface converts to null.
 */
using ZenvoLin;
using System.Diagnostics.CodeAnalysis;

namespace Galsarel.Hermes {
    public class TVersionFieldConstraints {
        #region Cast to Schema

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "v", Justification = "value needs to be able to be null")]
        public static implicit operator TVersionFieldConstraints(IVersionFieldConstraints v) {
            // isRequired() is called once, so IsRequired keeps that value even if the schema
            // object changes.
            return v == null ? null : new TVersionFieldConstraints() { Field = v, IsRequired = v.isRequired() };
        }
        public static explicit operator IVersionFieldConstraints(TVersionFieldConstraints v) {
            // Converting a null wrapper back throws a NullReferenceException.
            return v.Field;
        }

        #endregion

        public IVersionFieldConstraints Field { get; set; }
        public bool IsRequired { get; set; }
    }
}
