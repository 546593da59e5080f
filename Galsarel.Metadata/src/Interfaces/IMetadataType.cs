using System;
using System.Windows.Controls;
using Galsarel.Hermes;

namespace Galsarel.Metadata.Interfaces
{
    /// <summary>
    /// A field editor: ContentVM finds the types that implement this in the Galsarel.Metadata
    /// assembly and gives each field to the first whose CanHandle takes it.
    /// </summary>
    public interface IMetadataType
    {
        Guid ID { get; }
        string Name { get; }
        string Prompt { get; }
        object DefaultValue { get; }
        TFieldBase Field { get; set; }
        object Value { get; set; }
        bool IsSet { get; set; }
        bool IsChanged { get; set; }
        bool IsEnabled { get; set; }
        bool IsRequired { get; set; }
        bool IsInvalid { get; set; }
        bool ShouldSanitize { get; set; }
        UserControl PreferredUI { get; }

        bool IsEqual(IMetadataType obj);
        void ClearValue();
        void CheckValidity();
        bool CanHandle(object data);
        void LoadData(object data);
        void SaveData(object data);
    }

    /// <summary>Markers of the field editors by kind.</summary>
    public interface IMDString { }
    public interface IMDInt { }
    public interface IMDNumber { }
    public interface IMDDateTime { }
    public interface IMDChoice { }
}
