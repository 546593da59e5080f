/*
 * Awaits all locations from an item stream by listening for its first ILocationsGet reply, sending
 * the request, then returning that reply's Locations.
 */
using ZenvoLin;
using ZenvoLin.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Galsarel.AddIn
{
    public static class ClientDefinedAsyncExtensions
    {
        public static async Task<IEnumerable<ILocation>> getAllLocationsAsync(this IItemStream stream, IItemStreamObservable streamObservable)
        {
            // Subscribed before the request so a reply raised during getAllLocations is not
            // missed.
            Task<ILocationsGet> awaitableSubscription = streamObservable.Take<ILocationsGet>(1).ToTask<ILocationsGet>();

            stream.getAllLocations();

            var subscription = await awaitableSubscription;
            return subscription.Locations;
        }
    }
}
