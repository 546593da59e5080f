/*
 * Turns sync callbacks into Rx streams: start, progress and complete notifications each become a
 * message in their own subject, exposed through the matching Subscribe overloads. The constructor
 * also builds AccountsSyncing, a running count that adds one per start and subtracts one per
 * complete. The count is kept at zero or above and replays its latest value. Cancelled
 * notifications publish nothing and do not change the count.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace ZenvoLin.Client
{
    /// <summary>
    /// Crude class to handle sync start and complete messages.
    /// Sync support is not core to Hermes interop functionality so fairly crude.
    /// </summary>
    public class SyncObserver : ISyncObserver, ISyncObservable
    {
        #region Class

        /// <summary>
        /// Replay(1) keeps the latest total, so a subscriber that joins mid-sync gets it at once.
        /// Before the first start or complete nothing has been emitted, so early subscribers get no
        /// value.
        /// </summary>
        private IConnectableObservable<int> m_totalAccountsSyncing;
        private Subject<ISyncProgress> m_progressSubject;
        private Subject<ISyncComplete> m_completeSubject;
        private Subject<ISyncStart> m_startSubject;

        public SyncObserver() : base() 
        {
            m_progressSubject = new Subject<ISyncProgress>();
            m_startSubject = new Subject<ISyncStart>();
            m_completeSubject = new Subject<ISyncComplete>();

            // These calls subscribe through this object's own ISyncStart and ISyncComplete
            // overloads, so they must come after the subjects are created above.
            var startCounts = this.Select<ISyncStart, int>(x => 1);
            var completeCounts = this.Select<ISyncComplete, int>(x => -1);


            // Both connections are made in the constructor, so counting does not depend on anyone
            // subscribing to AccountsSyncing.
            var connection = startCounts.Merge(completeCounts).Publish();
            connection.Connect();
            // Math.Max keeps the total non-negative. From 0, a stray complete gives max(0, -1) =
            // 0; then start, start, complete gives 1, 2, 1.
            m_totalAccountsSyncing = connection.Scan(0, (acc, current) => Math.Max(0, acc + current)).Replay(1);
            m_totalAccountsSyncing.Connect();
        }

        #endregion

        #region Methods
        
        #region Sync Update
        public override void handleSyncAccountCancelledNotification(ISyncAccountCancelledNotification cancelledNotification)
        {
        }

        public override void handleSyncAccountCompleteNotification(ISyncAccountCompleteNotification completeNotification)
        {
            m_completeSubject.OnNext(new SyncCompleteMessage
            {
                Account = completeNotification.getAccount()
            });
        }

        public override void handleSyncAccountProgressChangeNotification(ISyncAccountProgressChangeNotification progressChangeNotification)
        {
            if (m_progressSubject != null)
            {
                m_progressSubject.OnNext(new SyncProgressMessage
                    {
                        Account = progressChangeNotification.getAccount(),
                        EstimatedTotal = progressChangeNotification.getTotalItems(),
                        Completed = progressChangeNotification.getSyncedItems(),
                        Errors = progressChangeNotification.getErrors()
                    });
            }
        }
                
        public override void handleSyncAccountStartNotification(ISyncAccountStartedNotification startNotification)
        {
            m_startSubject.OnNext(new SyncStartMessage
            {
                Account = startNotification.getAccount()
            });
        }

        public class SyncStartMessage : ISyncStart
        {
            public IAccount Account { get; set; }
        }

        public class SyncCompleteMessage : ISyncComplete
        {
            public IAccount Account { get; set; }
        }

        public class SyncProgressMessage : ISyncProgress
        {
            public IAccount Account { get; set; }
            public uint EstimatedTotal { get; set; }
            public uint Completed { get; set; }
            public uint Errors { get; set; }
        }

        #endregion

        #region IObservable

        public IDisposable Subscribe(IObserver<ISyncProgress> observer)
        {
             return m_progressSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<ISyncStart> observer)
        {
            return m_startSubject.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<ISyncComplete> observer)
        {
            return m_completeSubject.Subscribe(observer);
        }

        public IObservable<int> AccountsSyncing { get { return m_totalAccountsSyncing; } }

        #endregion
        
        #endregion

    }
}
