/*
 * Gathers display strings for one item by asking the context's behavior consultant which
 * capabilities the item supports. These are file name, extension and size, creation and
 * modification dates and users, and a sync status. LoadProperties queues a task on the handler's
 * context: OnExecute fills the properties, and OnComplete calls the caller's callback. The
 * properties raise no change notifications, so a view should read them after that callback. Abort
 * cancels a pending task, and Release also drops the item and handler, so LoadProperties needs a
 * handler that has not been released.
 */
using System;
using ZenvoLin;

namespace Engage.ViewModels
{
    public class ItemInfoViewModel
    {
        public string MetaDataStatus { get; private set; }
        public string FileName { get; private set; }
        public string FileExtension { get; private set; }
        public string FileSize { get; private set; }

        public bool HasModificationStats { get; private set; }
        public string DateCreated { get; private set; }
        public string DateModified { get; private set; }
        public string UserCreated { get; private set; }
        public string UserLastModified { get; private set; }
        public string SyncStatus { get; private set; }

        public ItemInfoViewModel(IItem item, IHandler handler)
        {
            m_item = item;
            m_handler = handler;
        }

        #region
        /// <summary>
        /// Releases all unmanaged objects, call abort
        /// </summary>
        public void Release()
        {
            Abort();
            m_item = null;
            m_handler = null;
        }

        /// <summary>
        /// Clearing the field after cancelling means a second Abort, or a Release after an Abort,
        /// has nothing more to cancel.
        /// </summary>
        public void Abort()
        {
            if (m_task != null)
            {
                m_task.Cancel();
                m_task = null;
            }
        }
        #endregion

        public void LoadProperties(Action complete)
        {
            var context = m_handler.GetContext();
            var queue = context.GetQueue();

            // Only the latest task is tracked: a second LoadProperties call overwrites m_task, and
            // Abort then reaches only that newer task.
            m_task = queue.CreateTask();
            m_task.OnExecute = delegate
            {
                var behaviorConsultant = context.BehaviorConsultant;

                // Each supports call returns a value whose first member the code uses as the
                // support flag and whose second member is a behavior object that may be null. The
                // branches below check both.
                var fileStats = behaviorConsultant.supportsCanHaveFileStats(m_item);
                var modificationStats = behaviorConsultant.supportsCanHaveModificationStats(m_item);
                var usersStats = behaviorConsultant.supportsCanHaveUserModificationStats(m_item);

                // Set unconditionally, whatever the consultant reports.
                MetaDataStatus = "Supported";
                if (fileStats.first)
                {
                    var item = fileStats.second;
                    if (item != null)
                    {
                        FileName = item.getFileName().std_str();
                        FileExtension = item.getFileExtension().std_str();

                        // remove leading period from extension
                        if (!string.IsNullOrEmpty(FileExtension))
                        {
                            // For example, ".pdf" becomes "PDF" and "txt" becomes "TXT".
                            if (FileExtension.StartsWith("."))
                            {
                                FileExtension = FileExtension.Substring(1);
                            }
                            FileExtension = FileExtension.ToUpper();
                        }

                        // file size
                        var fileSize = item.getFileSize();
                        // A size of zero or less leaves FileSize unchanged, which is null on a
                        // fresh instance.
                        if (fileSize > 0)
                        {
                            FileSize = Utils.FormatSize(fileSize);
                        }
                    }
                }

                if (modificationStats.first)
                {
                    // Set from the support flag alone, so it can be true while both dates stay
                    // unset because the behavior object is null.
                    HasModificationStats = true;
                    var item = modificationStats.second;
                    if (item != null)
                    {
                        DateCreated = Utils.FormatDate(item.getCreationDate());
                        DateModified = Utils.FormatDate(item.getLastModificationDate());

                        // If only the modification date formats to text, it fills the creation
                        // date too: an empty creation date and a modification date of "x" give "x"
                        // for both.
                        if (string.IsNullOrEmpty(DateCreated) && !string.IsNullOrEmpty(DateModified))
                        {
                            DateCreated = DateModified;
                        }
                    }
                }

                if (usersStats.first)
                {
                    var item = usersStats.second;
                    if (item != null)
                    {
                        var userC = item.getCreatedByUser();
                        if (userC != null)
                        {
                            UserCreated = userC.getDisplayName().std_str();
                        }

                        var userM = item.getLastModifiedByUser();
                        if (userM != null)
                        {
                            UserLastModified = userM.getDisplayName().std_str();
                        }
                    }
                }

                // Determine sync status of item
                var isOffline = false;

                var cantakeoffline = behaviorConsultant.supportsCanTakeOffline(m_item);

                if (cantakeoffline.first && cantakeoffline.second != null)
                {
                    isOffline = cantakeoffline.second.isOffline();
                }

                var isOnline = false;
                var canOpen = behaviorConsultant.supportsCanOpen(m_item);

                // Online is taken as true when an open behavior exists and the third member is
                // null.
                if (canOpen.second != null)
                {
                    isOnline = (canOpen.third == null);
                }

                var offlineButNotOnline = (isOffline && !isOnline);

                var hasPendingChange = false;
                var hasTakenOffline = false;

                var status = behaviorConsultant.supportsHaveSyncStatus(m_item);
                if (status.first && status.second != null)
                {
                    // Only BoolPlus.True counts; every other value of the enum is treated as
                    // false.
                    hasPendingChange = (status.second.hasPendingChange() == IHaveSyncStatus.BoolPlus.True);
                    hasTakenOffline = (status.second.hasTakenOffline() == IHaveSyncStatus.BoolPlus.True);
                }

                // Checks run in order and the first match wins. Opening supported plus a pending
                // change, or offline without being online, gives "HasUpdates"; otherwise a
                // taken-offline flag gives "Offline"; otherwise opening supported gives "Online".
                // If none match, SyncStatus stays unset. Example: open supported, no pending
                // change, offline and not online gives "HasUpdates".
                if (canOpen.first && (hasPendingChange || offlineButNotOnline))
                {
                    SyncStatus = "HasUpdates";
                }
                else if (hasTakenOffline)
                {
                    SyncStatus = "Offline";
                }
                else if (canOpen.first)
                {
                    SyncStatus = "Online";
                }
            };

            m_task.OnComplete = delegate
            {
                // Clearing the field before the callback means an Abort made from inside the
                // callback finds nothing to cancel. A null callback is allowed.
                m_task = null;

                if (complete != null)
                {
                    complete();
                }
            };

            // Nothing runs until the task is added to the queue.
            queue.AddTask(m_task);
        }

        private IItem m_item;
        private IHandler m_handler;
        private ITask m_task;
    }
}
