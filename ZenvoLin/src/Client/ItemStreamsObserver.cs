/*
 * Bridges stream-observer callbacks to Rx. Each notification handler wraps its payload in a small
 * message object and pushes it into one of seven subjects, and the matching Subscribe overload
 * exposes that subject to Rx code, for example code awaiting Take(1). Subjects do not replay
 * values, so a subscriber sees only notifications raised after it subscribes, and callers must
 * subscribe before starting the operation. Display-name challenges are answered from the
 * GetDisplayName delegate, or cancelled when that delegate is unset.
 */
using System;
using System.Reactive.Subjects;
using System.Collections.Generic;

namespace ZenvoLin.Client
{
    /// <summary>
    /// Crude: Similar to SyncObeserver, allows Rx observation of events.
    /// </summary>
    public class ItemStreamsObserver : IItemStreamObserver, IItemStreamObservable
    {
        #region Class

        /// <summary>
        /// All seven subjects are created here, so the handlers and Subscribe overloads can use
        /// them without null checks.
        /// </summary>
        public ItemStreamsObserver() : base()
        {
            m_streamAdded = new Subject<IItemStreamAdded>();
            m_streamRemoved = new Subject<IItemStreamRemoved>();
            m_streamsGet = new Subject<IItemStreamsGet>();
            m_locationAdded = new Subject<ILocationAdded>();
            m_streamDisplayName = new Subject<ItemStreamDisplayName>();
            m_locationsGet = new Subject<ILocationsGet>();
            m_locationRemoved = new Subject<ILocationRemoved>();
        }

        private Subject<IItemStreamAdded> m_streamAdded;
        private Subject<IItemStreamRemoved> m_streamRemoved;
        private Subject<IItemStreamsGet> m_streamsGet;
        private Subject<ILocationAdded> m_locationAdded;
        private Subject<ItemStreamDisplayName> m_streamDisplayName;
        private Subject<ILocationsGet> m_locationsGet;
        private Subject<ILocationRemoved> m_locationRemoved;

        /// <summary>
        /// These message classes are visible to subscribers only through their interfaces, and only
        /// this observer creates them.
        /// </summary>
        private class StreamAdded : IItemStreamAdded
        {
            public IItemStream ItemStream { get; set; }
        }

        private class StreamRemoved : IItemStreamRemoved
        {
            public int StreamId { get; set; }
        }

        private class StreamsGet : IItemStreamsGet
        {
            public IEnumerable<IItemStream> ItemStreams { get; set; }
        }

        public class AccountDisplayNameMessage : IAccountDisplayName
        {
            public IAccount Account { get; set; }
            public string DisplayName { get; set; }
        }

        private class LocationAdded : ILocationAdded
        {
            public IEnumerable<ILocation> Locations { get; set; }
        }

        private class LocationRemoved : ILocationRemoved
        {
            public Int_List LocationIds { get; set; }
        }
        
        private class LocationsGet : ILocationsGet
        {
            public IEnumerable<ILocation> Locations { get; set; }
        }

        #endregion

        #region Methods
        public override void handleAddErrorNotification(IItemStreamAddErrorNotification streamAddErrorNotification)
        {
            // OnError ends the subject permanently. Later add notifications are dropped, and any
            // new subscriber, such as a later addItemStream call, receives this same error at
            // once.
            m_streamAdded.OnError(new Exception(streamAddErrorNotification.getErrorMessage().std_str()));
        }

        public override void handleAddNotification(IItemStreamsAddedNotification streamsAddedNotification)
        {
            // Sends one message per stream, so a notification carrying three streams produces
            // three OnNext calls, and a Take(1) subscriber sees only the first.
            foreach (var stream in streamsAddedNotification.getStreams())
            {
                m_streamAdded.OnNext(new StreamAdded
                {
                    ItemStream = stream
                });
            }
        }

        /// <summary>
        /// The delegate is read each time a challenge arrives, so it can be set or replaced after
        /// construction.
        /// </summary>
        public Func<string> GetDisplayName { get; set; }
        public override void handleDisplayNameChallenge(IItemStreamDisplayNameChallengeMessage streamDisplayNameChallengeMessage)
        {
            // Received a display name challenge
            IItemStreamDisplayNameChallenge challenge = streamDisplayNameChallengeMessage.getChallenge();
            // With no name source, the challenge is cancelled rather than left pending.
            if (GetDisplayName == null)
            {
                challenge.cancel();
                return;
            }
            
            // The delegate runs inside this handler, on whatever thread delivered the challenge,
            // and the name is set before resolve is called.
            challenge.setDisplayName(new SyncString(GetDisplayName()));
            challenge.resolve();
        }

        /// <summary>
        /// Naming errors are not forwarded to any subject, so display-name subscribers receive
        /// neither an error nor a completion.
        /// </summary>
        public override void handleDisplayNameErrorNotification(IItemStreamDisplayNameErrorNotification streamDisplayNameErrorNotification)
        {
            // An error occurred when attempting to name a stream
        }

        private class StreamDisplayNameMessage : ItemStreamDisplayName
        {
            public IItemStream ItemStream { get; set; }
            public string DisplayName { get; set; }
        }

        public override void handleDisplayNameNotification(IItemStreamDisplayNameNotification streamDisplayNameNotification)
        {
            // std_str is read now, so each message carries a .NET string.
            m_streamDisplayName.OnNext(new StreamDisplayNameMessage
            {
                ItemStream = streamDisplayNameNotification.getStream(),
                DisplayName = streamDisplayNameNotification.getDisplayName().std_str()
            });
        }

        public override void handleGetNotification(IItemStreamsGetNotification streamsGetNotification)
        {
            // Unlike added streams, the whole list goes out as one message, which matches the
            // single Take(1) in getAllItemStreams.
            m_streamsGet.OnNext(new StreamsGet { ItemStreams = streamsGetNotification.getStreams() });
        }

        /// <summary>
        /// Location add and remove errors are dropped, so subscribers waiting on location messages
        /// are never told about failures.
        /// </summary>
        public override void handleLocationAddErrorNotification(IItemStreamLocationAddErrorNotification streamLocationAddErrorNotification)
        {
        }
        public override void handleLocationRemoveErrorNotification(IItemStreamLocationRemoveErrorNotification streamLocationRemoveErrorNotification)
        {
        }
        /// <summary>
        /// The whole set of added locations is sent as a single message.
        /// </summary>
        public override void handleLocationsAddedNotification(IItemStreamLocationsAddedNotification streamLocationsAddedNotification)
        {
            m_locationAdded.OnNext(new LocationAdded
            {
                Locations = streamLocationsAddedNotification.getAddedLocations()
            });
        }
        public override void handleLocationsGetNotification(IItemStreamLocationsGetNotification streamLocationsGetNotification)
        {
            m_locationsGet.OnNext(new LocationsGet
            {
                Locations = streamLocationsGetNotification.getLocations()
            });
        }
        public override void handleLocationsRemovedNotification(IItemStreamLocationsRemovedNotification streamLocationsRemovedNotification)
        {
            m_locationRemoved.OnNext(new LocationRemoved
            {
                LocationIds = streamLocationsRemovedNotification.getRemovedLocationIds()
            });
        }

        public override void handleRemoveErrorNotification(IItemStreamRemoveErrorNotification streamRemoveErrorNotification)
        {
            // As with the add error, this ends the removed-stream subject permanently.
            m_streamRemoved.OnError(new Exception(streamRemoveErrorNotification.getErrorMessage().std_str()));
        }

        public override void handleRemoveNotification(IItemStreamsRemovedNotification streamsRemovedNotification)
        {
            // Each removed stream id becomes its own message.
            foreach (var streamId in streamsRemovedNotification.getStreamIds())
            {
                m_streamRemoved.OnNext(new StreamRemoved
                {
                    StreamId = streamId
                });
            }
        }

        #endregion

        #region IObservable

        /// <summary>
        /// The overload is chosen by the observer's element type, so a call such as
        /// Take&lt;IItemStreamAdded&gt;(1) on this object reaches the added-stream subject.
        /// </summary>
        public IDisposable Subscribe(IObserver<IItemStreamRemoved> observer)
        {
            return m_streamRemoved.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemStreamAdded> observer)
        {
            return m_streamAdded.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<IItemStreamsGet> observer)
        {
            return m_streamsGet.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<ILocationAdded> observer)
        {
            return m_locationAdded.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<ILocationRemoved> observer)
        {
            return m_locationRemoved.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<ItemStreamDisplayName> observer)
        {
            return m_streamDisplayName.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<ILocationsGet> observer)
        {
            return m_locationsGet.Subscribe(observer);
        }

        #endregion

    }
}
