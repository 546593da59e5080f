/*
 * Wraps an IHermes instance together with its observers, a sync logger and a network status event.
 * Callers plug in behavior by assigning the handler delegate properties. These answer expired auth
 * cookies, auth and settings challenges, item metadata, naming decisions between two items, and
 * the sync interval. CreateObservers is asynchronous, and Initialize reports completion through
 * the supplied callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenvoLin;
using ZenvoLin.Client;
using Engage.Contracts.Connection;
using Engage.Contracts.Reporting;

namespace Engage.Contracts.Hermes
{
    public interface IHermesContext
    {
        IHermes Hermes { get; }

        Task CreateObservers();
        void Initialize(Action<IInitializationComplete> handler);

        Action<string> AuthCookieExpiredHandler { get; set; }
        Func<IEnumerable<IAuthContentType>, string, IMetaLink, IAuthContentType> AuthChallengHandler { get; set; }
        Func<IContentType, IContentType> SettingsChallengeHandler { get; set; }
        Func<ItemMetadata_List, bool> ItemMetadataHandler { get; set; }
        Func<ZenvoLin.IItem, ZenvoLin.IItem, ItemsObserver.ItemNamingResult> ItemNamingHandler { get; set; }
        Func<int> SyncIntervalHandler { get; set; }

        AccountObserver AccountObserver { get; }
        AppObserver AppObserver { get; }
        ItemsObserver ItemsObserver { get; }
        SyncObserver SyncObserver { get; }
        ItemStreamsObserver ItemStreamsObserver { get; }
        ConfigurationObserver ConfigurationObserver { get; }

        event EventHandler<NetworkState> NetworkStatusChanged;
        ISyncLogger SyncLogger { get; }
    }
}
