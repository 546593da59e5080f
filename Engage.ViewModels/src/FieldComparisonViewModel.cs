namespace Engage.ViewModels
{
    using ZenvoLin;
    using ZenvoLin.Client;
    using ZenvoLin.Client.Extensions;
    using System;

    /// <summary>
    /// ViewModel which represents a comparison of Common Fields between the original file and the conflict
    /// </summary>
    public class FieldComparisonViewModel : SyncConflictItemModel
    {
        /// <summary>
        /// Gets the Uri to the icon of the conflict item.
        /// </summary>
        /// <value>
        /// The Uri to the icon of the conflict item.
        /// </value>
        public string ItemIconPath
        {
            // Nothing here is cached: each read of these properties calls into the item or
            // consultant again. No change notification is raised, so bindings show the value as of
            // their last read.
            get
            {
                return m_conflictItem.getIcon()?.getUrl().std_str();
            }
        }

        /// <summary>
        /// Gets the name of the  user who last modified the conflict item.
        /// </summary>
        /// <value>
        /// The name of the  user who last modified the conflict item.
        /// </value>
        public string ItemLastModifiedUser
        {
            get
            {
                return m_behaviorConsultant.GetItemModifiedUser(m_conflictItem);
            }
        }

        /// <summary>
        /// Gets the time the conflict item was last modified.
        /// </summary>
        /// <value>
        /// The time the conflict item was last modified.
        /// </value>
        public DateTime ItemModifiedDate
        {
            get
            {
                return m_behaviorConsultant.GetItemModifiedDate(m_conflictItem);
            }
        }

        /// <summary>
        /// Gets the file name extension of the conflict item.
        /// </summary>
        /// <value>
        /// The file name extension of the conflict item.
        /// </value>
        public string ItemExtension
        {
            get
            {
                return m_behaviorConsultant.GetItemExtension(m_conflictItem);
            }
        }

        /// <summary>
        /// Gets the file size of the conflict item.
        /// </summary>
        /// <value>
        /// The file size of the conflict item.
        /// </value>
        public int ItemFileSize
        {
            get
            {
                return m_behaviorConsultant.GetItemFileSize(m_conflictItem);
            }
        }

        public string FullPath
        {
            get
            {
                return m_behaviorConsultant.GetItemFullPath(m_conflictItem);
            }
        }

        /// <summary>
        /// Holds exactly two entries, conflict first and original second. Each entry is tagged with
        /// Choice, so consumers should match on Choice rather than on position.
        /// </summary>
        public ExtendedObservableCollection<FieldComparisonSet> FieldsCollections { get; private set; }

        /// <summary>
        /// Gets the original fields viewmodel.
        /// </summary>
        /// <value>
        /// The original fields viewmodel.
        /// </value>
        public ContentTypeViewModel OriginalFields { get; private set; }

        /// <summary>
        /// Gets the conflict fields viewmodel.
        /// </summary>
        /// <value>
        /// The conflict fields viewmodel.
        /// </value>
        public ContentTypeViewModel ConflictFields { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldComparisonViewModel" /> class.
        /// </summary>
        /// <param name="conflictItem">The original item.</param>
        /// <param name="original">The original fields.</param>
        /// <param name="conflict">The conflict fields.</param>
        /// <param name="behaviorConsultant">The behavior consultant.</param>
        public FieldComparisonViewModel(IItem conflictItem, ContentTypeViewModel original, ContentTypeViewModel conflict, IBehaviorConsultant behaviorConsultant) :
            base(conflictItem, behaviorConsultant, SyncConflictType.Properties)
        {
            this.ConflictFields = conflict;
            this.OriginalFields = original;
            // Both properties must be assigned before this call. CompareFields sets highlight
            // flags, and Difference on choice fields, on both view models. The caller's instances
            // are therefore changed as well. When the content type names match, the original needs
            // at least as many fields as the conflict.
            this.ConflictFields.CompareFields(this.OriginalFields);
            FieldsCollections = new ExtendedObservableCollection<FieldComparisonSet>()
            {
                new FieldComparisonSet() { Fields = this.ConflictFields, Choice = FieldComparisonChoice.Conflict },
                new FieldComparisonSet() { Fields = this.OriginalFields, Choice = FieldComparisonChoice.Original }
            };
        }

        /// <summary>
        /// Pairs one side's fields with the choice that picking them stands for.
        /// </summary>
        public class FieldComparisonSet
        {
            public FieldComparisonChoice Choice { get; set; }
            public ContentTypeViewModel Fields { get; set; }
        }

        public enum FieldComparisonChoice
        {
            /// <summary>
            /// Explicit values make Original the default, so an unset Choice reads as Original.
            /// </summary>
            Original = 0, Conflict = 1
        }
    }
}
