using System;
using System.Threading.Tasks;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoLin.Client
{
    public static class HermesAsyncExtensions
    {
        /// <summary>
        /// Provides CanAdd, and CanRemove but if there is a subsequent call to getAllAccounts or CanAdd for an existing account 
        /// there will be a wait added and a possibility of overlapping observer calls. Also persistent id should not be touched.
        /// </summary>
        /// <param name="hermes">The extension class</param>
        /// <param name="provider">The IProvider to be authenticated within hermes and added as a target account</param>
        public static void addAccount(this IHermes hermes, IProvider provider)
        {
            IAccountManager accountManager = hermes.getAccountManager();
            if (accountManager != null)
            {
                var canAdd = accountManager.supportsCanAddAccounts();
                if (canAdd.first && canAdd.second != null)
                {
                    var operationAddAccountWithProvider = canAdd.second.canAdd(provider);
                    if (operationAddAccountWithProvider != null)
                    {
                        canAdd.second.add(new AddOperation_List(new AddOperation[] { operationAddAccountWithProvider }));
                    }
                    else
                    {
                        throw new InvalidOperationException("Addition of this account is not supported");
                    }
                }
                else
                {
                    throw new InvalidOperationException("Addition of any account is not supported");
                }
            }
            else
            {
                throw new InvalidOperationException("Couldn't get Account Manager");
            }
        }

        /// <summary>
        /// Removes the account from Hermes
        /// </summary>
        /// <param name="hermes"></param>
        /// <param name="accountId"></param>
        public static void removeAccount(this IHermes hermes, int accountId)
        {
            IAccountManager accountManager = hermes.getAccountManager();
            if (accountManager != null)
            {
                var canRemove = accountManager.supportsCanRemoveAccounts();
                if (canRemove.first && canRemove.second != null)
                {
                    var operationRemoveAccountWithAccount = canRemove.second.canRemove(accountId);
                    if (operationRemoveAccountWithAccount != null)
                    {
                        canRemove.second.remove(new IntHandleRemovalOperation_List(new IntHandleRemovalOperation[] { operationRemoveAccountWithAccount }));
                    }
                    else
                    {
                        throw new InvalidOperationException("Removal of this account is not supported.");
                    }
                }
                else
                {
                    throw new InvalidOperationException("Removal of any account is not supported.");
                }
            }
            else 
            { 
                throw new InvalidOperationException("Couldn't get Account Manager"); 
            }          
        }

        /// <summary>
        /// Removes the item stream from Hermes
        /// </summary>
        /// <param name="hermes"></param>
        /// <param name="streamId"></param>
        public static void removeItemStream(this IHermes hermes, int streamId)
        {
            IStreamManager streamManager = hermes.getStreamManager();
            if (streamManager != null)
            {
                var canRemove = streamManager.supportsCanRemoveItemStreams();
                if (canRemove.first && canRemove.second != null)
                {
                    var operationRemoveItemStream = canRemove.second.canRemove(streamId);
                    if (operationRemoveItemStream != null)
                    {
                        canRemove.second.remove(new IntHandleRemovalOperation_List(new IntHandleRemovalOperation[] { operationRemoveItemStream }));
                    }
                    else 
                    { 
                        throw new InvalidOperationException("Removal of this item stram is not supported");
                    }
                }
                else 
                { 
                    throw new InvalidOperationException("Removal of any item stream is not supported");
                }
            }
            else
            {
                throw new InvalidOperationException("Couldn't get Stream Manager");
            }
        }

        /// <summary>
        /// Returns all account currently within Hermes
        /// </summary>
        /// <param name="hermes"></param>
        /// <param name="accountObserver"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<IAccount>> getAllAccounts(this IHermes hermes, IAccountObservable accountObserver)
        {
            // The task subscribes before getAllAccounts is called, so a reply raised on the same
            // thread during the call is not missed. Any IAccountsGet message completes it, even
            // one caused by another caller.
            var task = accountObserver.Take<IAccountsGet>(1).ToTask();

            var accountManager = hermes.getAccountManager();            
            if (accountManager != null)
            {
                accountManager.getAllAccounts();
                return (await task).CurrentAccounts;
            }
            else
            {
                throw new InvalidOperationException("Couldn't get Account Manager");
            }
        }

        /// <summary>
        /// Uses IItemStreamObservable to observe handleAddNotification() to finish the addItemStream(IAccount::add()) call.
        /// The stream is returned once the add notification has been received.
        /// </summary>
        /// <param name="hermes"></param>
        /// <param name="streamObservable"></param>
        /// <returns></returns>
        public static async Task<IItemStream> addItemStream(this IHermes hermes, IItemStreamObservable streamObservable)
        {
            IStreamManager streamManager = hermes.getStreamManager();
            if (streamManager != null)
            {
                SupportsCanAddItemStreamsTo supportsCanAdd = streamManager.supportsCanAddItemStreams();
                if (supportsCanAdd.first && supportsCanAdd.second != null)
                {
                    AddOperation addOp = supportsCanAdd.second.canAdd();
                    if (addOp != null)
                    {
                        // The one-shot subscription is created before add is sent, for the same
                        // reason as in getAllAccounts. The first stream-added message from any
                        // source completes it. An add error makes the await throw.
                        var task = streamObservable.Take<IItemStreamAdded>(1).ToTask();
                        supportsCanAdd.second.add(new AddOperation_List(new AddOperation[] { addOp }));
                        return (await task).ItemStream;
                    }
                }
            }

            // All failures end up here with one message: no manager, no support, or no add
            // operation.
            throw new InvalidOperationException("Couldn't add stream");
        }


        /// <summary>
        /// Uses IItemStreamObservable to observe handleGetNotification() to finish the getAllItemStreams() call.
        /// Enumerable is returned once the get notification has been received.
        /// </summary>
        /// <param name="hermes"></param>
        /// <param name="streamObservable"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<IItemStream>> getAllItemStreams(this IHermes hermes, IItemStreamObservable streamObservable)
        {
            IStreamManager streamManager = hermes.getStreamManager();
            if (streamManager != null)
            {
                // As above, subscribing before the request keeps the task from missing a
                // synchronous reply.
                var task = streamObservable.Take<IItemStreamsGet>(1).ToTask();
                streamManager.getAllItemStreams();
                return (await task).ItemStreams;
            }
            else
            {
                throw new InvalidOperationException("Couldn't get all item streams");
            }
        }

        /// <summary>
        /// Gets the top level items and streams the results to a subscriber who can provide console output or transform them into a Dictionary object
        /// </summary>
        /// <param name="stream">The item stream to look for top level items within</param>
        /// <param name="consultant">Can test to see if the item stream supports top level items</param>
        /// <param name="itemObserver">Observe the results of the top level navigation calls. Filters out children</param>
        /// <returns></returns>
        public static IObservable<KeyValuePair<string, IItem>> ToItemPathMapSource(this IItemStream stream, IBehaviorConsultant consultant, IItemObservable itemObserver)
        {
            // The walk is depth-first and runs inside the subscription. Each child level blocks on
            // .Result until the engine replies, so the callback thread must not be the one
            // waiting.
            return Observable.Create<KeyValuePair<string, IItem>>(async obs =>
            {
                var tops = await stream.getTopLevelItems(itemObserver);
                foreach (var item in tops)
                {
                    // Paths are built from display names, so two items with the same name under
                    // one parent give duplicate keys. The top-level item is in the map too.
                    obs.OnNext(new KeyValuePair<string, IItem>(item.getDisplayName().std_str(), item));
                    foreach (var pair in recursiveToItemPathMap(stream, item.getDisplayName().std_str(), item, consultant, itemObserver))
                        obs.OnNext(pair);
                }
                obs.OnCompleted();
            });
        }

        /// <summary>
        /// Returns the data from the ToItemPathMapSource() observable as a strongly typed dictionary.
        /// </summary>
        /// <param name="stream">The item stream to look for top level items within</param>
        /// <param name="consultant">Can test to see if the item stream supports top level items</param> 
        /// <param name="itemObserver">Observe the results of the top level navigation calls. Filters out children</param>
        /// <returns></returns>
        public static IEnumerable<KeyValuePair<string, IItem>> ToItemPathMap(this IItemStream stream, IBehaviorConsultant consultant, IItemObservable itemObserver)
        {
            // ToEnumerable blocks the enumerating thread until the walk finishes. Pass the result
            // to ToDictionary only if paths are unique.
            return ToItemPathMapSource(stream, consultant, itemObserver).ToEnumerable(); 
        }

        private static IEnumerable<KeyValuePair<string, IItem>> recursiveToItemPathMap(IItemStream stream, string parentPath, IItem parentItem, IBehaviorConsultant consultant, IItemObservable itemObserver)
        {
            foreach (var item in getChildren(stream, parentItem, consultant, itemObserver).Result)
            {
                // Path.Combine joins with the platform separator, for example "Docs" and "a.txt"
                // give "Docs\a.txt" on Windows. If a name is rooted, Combine drops the parent
                // part.
                var path = System.IO.Path.Combine(parentPath, item.getDisplayName().std_str());
                yield return new KeyValuePair<string, IItem>(path, item);

                foreach (var pair in recursiveToItemPathMap(stream, path, item, consultant, itemObserver))
                    yield return pair;
            }
        }

        /// <summary>
        /// Uses IItemObservable to observe handleGetNotification() to finish the getTopLevelItems() call.
        /// Enumerable is returned once we have called the Asynchronous task to complete.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="itemObserver"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<IItem>> getTopLevelItems(this IItemStream stream, IItemObservable itemObserver)
        {
             // The filter matches on the stream id and a null parent, so replies for child lists
             // or other streams do not complete this task.
             Task<IItemsGet> task = itemObserver.Where<IItemsGet>(msg => msg.Stream != null && msg.Stream.getId() == stream.getId() && msg.ParentItem == null)
                                     .Take(1).ToTask();

             stream.getTopLevelItems();
             return (await task).Items;
        }

        /// <summary>
        /// Uses IItemObservable to observe for children notifications to the getChildren() call.
        /// Enumerable is returned once we have called the Asynchronous task to complete.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="item"></param>
        /// <param name="consultant"></param>
        /// <param name="itemObserver"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<IItem>> getChildren(this IItemStream stream, IItem item, IBehaviorConsultant consultant, IItemObservable itemObserver)
        {
            //Return the children of the item if they are available
            ICanHaveChildren children = null;
            if (consultant.supportsCanHaveChildren(item, ref children) && children != null)
            {
                // The reply is matched by both the parent item id and the stream id. The
                // subscription is made before getChildItems is called.
                Task<IItemsGet> task = itemObserver.Where<IItemsGet>(msg => msg.ParentItem != null && msg.ParentItem.getId() == item.getId() && msg.Stream != null && msg.Stream.getId() == stream.getId())
                                        .Take(1).ToTask();

                stream.getChildItems(children);
                // Get tasks will need to have a subscription to handle testing the child to see if it belongs to this parent
                return (await task).Items;
            }

            // Items that cannot have children give an empty list rather than null, so the
            // recursive walk stops there.
            return new IItem[0];
        }

        /// <summary>
        /// Observer for predefined views, allowing the user to decide which should be visible within their app.
        /// Retunrs the default view and the list of views as to not require knowledge about each view.
        /// </summary>
        /// <param name="item">The persisted item, returned from a call to the API, to check for predefined views</param>
        /// <param name="consultant">Tests whether the item supports predefined views.</param>
        /// <param name="itemObserver">Subscriber for the results of the predefined view operation.</param>
        /// <returns>The default view and the list of views, or null if there are none or an error occurred.</returns>
        public async static Task<Tuple<IView, IEnumerable<IView>>> GetViews(this IItem item, IBehaviorConsultant consultant, IItemObservable itemObserver)
        {
            //The following code is for allowing the IItem object to request predefined streams,
            //thus filling the list of views so the client can make the selection of what to show to the user.
            //In this instance, all of the predefined views are presented to the user.
            SupportsHavePredefinedViews testForPredefinedViews = consultant.supportsHavePredefinedViews(item);
            if (testForPredefinedViews.first)
            {
                // Each message is checked against the operation id once it is known, so a reply
                // raised during getPredefinedViews, before SetResult, waits for it instead of
                // blocking the thread that raised it.
                var opSource = new TaskCompletionSource<IOperation>();
                var task = Observable.Merge(
                        itemObserver.Where<IItemPredefinedViewsGet>(get => get.Operation != null)
                            .SelectMany(get => opSource.Task.ToObservable().Where(op => get.Operation.getId() == op.getId()), (msg, op) => new Tuple<IView, IEnumerable<IView>>(msg.DefaultView, msg.Views)),
                        itemObserver.Where<IItemPredefinedViewsError>(err => err.Operation != null)
                            .SelectMany(err => opSource.Task.ToObservable().Where(op => err.Operation.getId() == op.getId()), (err, op) => (Tuple<IView, IEnumerable<IView>>)null)
                    ).FirstAsync().ToTask();

                // SetResult runs after the subscription, so no reply is missed.
                opSource.SetResult(testForPredefinedViews.second.getPredefinedViews());
                return await task;
            }

            return null;
        }
    }
}
