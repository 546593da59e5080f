using ZenvoLin;

namespace Engage.ViewModels
{
    /// <summary>
    /// One sync conflict in a list: the original item and the item that conflicts with it.
    /// </summary>
    public class SyncConflictItemModel
    {
        protected IItem m_original;
        protected IItem m_conflict;
        protected IItem m_conflictItem;
        protected IBehaviorConsultant m_behaviorConsultant;

        public SyncConflictType ConflictType { get; private set; }

        /// <summary>
        /// This constructor always sets the conflict type to Naming and leaves m_behaviorConsultant
        /// null.
        /// </summary>
        public SyncConflictItemModel(IItem original, IItem conflicting)
        {
            m_original = original;
            // Both fields refer to the same conflicting item in either constructor.
            m_conflict = m_conflictItem = conflicting;
            ConflictType = SyncConflictType.Naming;
        }

        /// <summary>
        /// m_original stays null here.
        /// </summary>
        public SyncConflictItemModel(IItem conflictItem, IBehaviorConsultant behaviorConsultant, SyncConflictType conflictType)
        {
            m_conflict = m_conflictItem = conflictItem;
            m_behaviorConsultant = behaviorConsultant;
            ConflictType = conflictType;
        }

        public string ConflictItemName
        {
            get { return m_conflict.getDisplayName().std_str(); }
        }
    }
}
