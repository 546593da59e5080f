/*
 * A stream command that opens one of two fixed streams, Favorites or Offline, chosen at
 * construction. Execute turns the enum into its stream name, awaits GetNamedStream from the base
 * class, then asks that stream for all its locations.
 */
using System;
using System.Collections.Generic;
using ZenvoLin;

namespace Engage.ViewModels.Actions
{
    public class ShowNamedStreamCommand : StreamCommand
    {
        public enum NamedStream
        {
            Favorites,
            Offline,
        }

        private const string FavoritesStreamName = "Favorites";
        private const string OfflineStreamName = "Offline";
        private readonly NamedStream m_namedStream;
        private readonly IDictionary<NamedStream, string> m_streamNameMap;

        public ShowNamedStreamCommand(IAppContext context, NamedStream namedStream)
            : base(context, null, null)
        {
            m_namedStream = namedStream;
            m_streamNameMap = new Dictionary<NamedStream, string>();

            m_streamNameMap[NamedStream.Favorites] = FavoritesStreamName;
            m_streamNameMap[NamedStream.Offline] = OfflineStreamName;
        }

        public async void Execute(object parameter)
        {
            // The constructor maps both enum members; any other cast value would make this lookup
            // throw KeyNotFoundException.
            var dataStream = await GetNamedStream(m_streamNameMap[m_namedStream], true);

            dataStream.getAllLocations();
        }
    }
}
