/*
 * Declares a field wrapper with a validator, read-write display text and changed, invalid and
 * required flags, plus Parse, Commit and Dispose, which is redeclared from IDisposable.
 */
using System;
using ZenvoLin;

namespace Galsarel.Hermes.Interfaces
{
    public interface ITField : IDisposable
    {
        IFieldValidator Validator { get; }

        string DisplayName { get; set; }
        string DisplayValue { get; set; }
        bool IsChanged { get; set; }
        bool IsInvalid { get; set; }
        bool IsRequired { get; set; }

        void Parse(object value);
        void Commit();

        /// <summary>
        /// Call to clean up the object
        /// </summary>
        void Dispose();
    }
}
