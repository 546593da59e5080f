/*
 * Edits one item's metadata: the constructor picks the content-type set, setting CurrentType
 * builds one editor per field through LoadContentType, and SaveValues writes the editors back to
 * their fields. The editors live in m_types, which LoadContentType clears and refills, and the
 * sanitize and required-only flags are reapplied to every new set of editors so they outlast a
 * type change. SaveValues writes whatever the editors hold without checking it, while Validate
 * runs each editor's check and reports whether all passed.
 */
namespace Galsarel.Metadata.ContentVM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Galsarel.General.Commands;
    using Galsarel.General.Interfaces;
    using Galsarel.General.Interfaces.Enums;
    using Galsarel.Hermes;
    using Galsarel.Hermes.Content;
    using Galsarel.Metadata.Interfaces;

    /// <summary>
    /// Edits one item's metadata: offers the item's content types, and for the current type one
    /// field editor per field, whose values are checked and written back to the fields.
    /// </summary>
    public class MetadataEditorContentVM : ContentVM, IMetadataEditorContentVM
    {
        /// <summary>
        /// The editors of the current type, in the order the type lists its fields; only editors
        /// GetHandler returned are kept, so a field with no handler has no entry.
        /// </summary>
        private readonly List<IMetadataType> m_types = new List<IMetadataType>();
        private TContentType m_currentType;
        private bool m_inMixedMulti, m_inMultiSelect, m_showRequiredOnly, m_shouldSanitize;
        private string m_inMultiEditText, m_mixedMultiWarningText;

        /// <summary>
        /// Without a set of content types, the item's own engine storage offers them.
        /// </summary>
        public MetadataEditorContentVM(IContentItem item, MetadataSet contentTypes)
        {
            ContentItem = item;
            // The engine item is taken only from SPList storage; a null item, or one without that
            // storage, leaves engineItem null.
            SyncEngineItem engineItem = item != null && item.Contains(StorageTypes.SPList) ? item[StorageTypes.SPList] as SyncEngineItem : null;
            // A given set wins, then the engine item's set, then an empty one, so ContentTypes is
            // never null.
            ContentTypes = contentTypes ?? (engineItem != null ? engineItem.ContentTypes : new MetadataSet());
            // The command does no work itself: it raises ApplyContentTypeToAll with this editor as
            // sender, for a listener to act on.
            ApplyToAllCommand = new SimpleCommand(o => ApplyContentTypeToAll?.Invoke(this, EventArgs.Empty));
        }

        public event EventHandler ApplyContentTypeToAll;
        public event EventHandler ContentTypeChanged;

        public IContentItem ContentItem { get; private set; }
        public string Name { get { return ContentItem != null ? ContentItem.Name : null; } }
        public MetadataSet ContentTypes { get; private set; }
        public string DefaultType { get; set; }
        public bool IsNewObject { get; set; }
        public ICommand ApplyToAllCommand { get; private set; }

        /// <summary>Choosing another type rebuilds the field editors for it.</summary>
        public TContentType CurrentType
        {
            get { return m_currentType; }
            set
            {
                // Assigning the same type again is ignored, so its editors and their unsaved
                // values are not rebuilt.
                if (m_currentType == value)
                    return;
                m_currentType = value;
                // The editors are rebuilt before either notification, so listeners already see the
                // new type's editors.
                LoadContentType(value);
                OnPropertyChanged("CurrentType");
                ContentTypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool InMixedMulti { get { return m_inMixedMulti; } set { m_inMixedMulti = value; OnPropertyChanged("InMixedMulti"); } }
        public bool InMultiSelect { get { return m_inMultiSelect; } set { m_inMultiSelect = value; OnPropertyChanged("InMultiSelect"); } }
        public string InMultiEditText { get { return m_inMultiEditText; } set { m_inMultiEditText = value; OnPropertyChanged("InMultiEditText"); } }
        public string MixedMultiWarningText { get { return m_mixedMultiWarningText; } set { m_mixedMultiWarningText = value; OnPropertyChanged("MixedMultiWarningText"); } }

        public bool ShouldSanitizeValues
        {
            get { return m_shouldSanitize; }
            set
            {
                m_shouldSanitize = value;
                // Only the current editors are updated here; editors built later take the flag
                // from m_shouldSanitize in LoadContentType.
                foreach (IMetadataType md in m_types)
                    md.ShouldSanitize = value;
            }
        }

        /// <summary>Shows only the required fields while set.</summary>
        public bool ShowRequiredOnly
        {
            get { return m_showRequiredOnly; }
            set
            {
                m_showRequiredOnly = value;
                // Only MDTypeBase editors carry a Visibility; with the flag off all are visible,
                // with it on only the required ones.
                foreach (MDTypeBase md in m_types.OfType<MDTypeBase>())
                    md.Visibility = (!value || md.IsRequired) ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("ShowRequiredOnly");
            }
        }

        public void LoadValues()
        {
            LoadContentType(CurrentType);
        }

        public override void LoadContentType(TContentType contentType)
        {
            // Both lists are emptied first, so a null type leaves no editors at all.
            Fields.Clear();
            m_types.Clear();
            if (contentType == null)
                return;

            foreach (var field in contentType.Fields)
            {
                IMetadataType md = GetHandler(field.Value);
                if (md != null)
                {
                    md.ShouldSanitize = m_shouldSanitize;
                    m_types.Add(md);
                }
            }
            // Reassigning the stored flag applies the required-only filter to the new editors and
            // raises the change.
            ShowRequiredOnly = m_showRequiredOnly;
        }

        /// <summary>Writes each editor's value to its field and commits it.</summary>
        public override void SaveValues()
        {
            if (CurrentType == null)
                return;
            // The chosen type's name is recorded before the field values are written.
            ContentTypes.Current = CurrentType.Name;
            foreach (IMetadataType md in m_types)
            {
                // Commit follows SaveData so the committed field holds the editor's value.
                md.SaveData(md.Field);
                md.Field.Commit();
            }
        }

        /// <summary>Reloads every editor from its field.</summary>
        public void ResetValues()
        {
            LoadContentType(CurrentType);
        }

        public bool Validate()
        {
            bool valid = true;
            foreach (IMetadataType md in m_types)
            {
                md.CheckValidity();
                valid &= !md.IsInvalid;
            }
            return valid;
        }

        public IMetadataType FindField(string name)
        {
            // Names compare exactly, case included; the result is null when no editor matches.
            return m_types.FirstOrDefault(t => t.Name == name);
        }
    }
}
