using System.Collections.ObjectModel;
using System.Windows.Controls;
using Galsarel.General.Interfaces;
using Galsarel.Hermes;

namespace Galsarel.Metadata.Interfaces
{
    /// <summary>The editor of one item's metadata under one of its content types.</summary>
    public interface IMetadataEditorContentVM
    {
        IContentItem ContentItem { get; }
        MetadataSet ContentTypes { get; }
        TContentType CurrentType { get; set; }
        ObservableCollection<UserControl> Fields { get; }
        bool InMixedMulti { get; set; }
        bool InMultiSelect { get; set; }
        string InMultiEditText { get; set; }
        string MixedMultiWarningText { get; set; }
        bool ShouldSanitizeValues { get; set; }

        /// <summary>Checks every field; true when all are valid.</summary>
        bool Validate();
        IMetadataType FindField(string name);
        void SaveValues();
        void ResetValues();
    }

    /// <summary>The metadata editor window's model: one content editor per item.</summary>
    public interface IMetadataEditorPanelVM
    {
        ObservableCollection<IMetadataEditorContentVM> Items { get; }
        bool IsEditable { get; set; }
        bool IsNewObject { get; set; }
        bool HasErrors { get; set; }

        void CheckValidity();
        void SaveAll();
        bool Validate();
    }
}
