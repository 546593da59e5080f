/*
 * Holds one piece of background work: a delegate that receives the item itself, a cancellation
 * source whose token the work can watch, and status flags. Cancel signals the token and marks the
 * item both cancelled and done.
 */
using System;
using System.Threading;

namespace Galsarel.General.Utilities
{
    public class AsyncTaskItem
    {
        private CancellationTokenSource m_cts = new CancellationTokenSource();

        public CancellationToken Token
        {
            get { return m_cts.Token; }
        }

        public string TaskID { get; set; }

        public Action<AsyncTaskItem> Action { get; set; }

        public String Info { get; set; }

        public bool IsDone { get; set; }

        public bool IsCancelled { get; set; }

        public void Cancel()
        {
            m_cts.Cancel();
            IsCancelled = true;
            IsDone = true;
        }
    }
}
