using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Galsarel.General.Messenger
{
    /// <summary>
    /// Delivers ViewMessages to the registered ViewMessageClients: a client gets a message it wants
    /// (or any message, when it named none) that is addressed to its id, to Any, or to no target.
    /// A client with a dispatcher is called on that dispatcher's thread.
    /// </summary>
    public static class ViewMessenger
    {
        /// <summary>Set when the host application is closing (the add-in's shutdown).</summary>
        public static bool IsShuttingDown { get; set; }

        private static readonly List<ViewMessageClient> _clients = new List<ViewMessageClient>();

        public static void Register(ViewTarget clientId, ViewMessageEventHandler handler, params ViewMessage[] messagesWanted)
        {
            Register(clientId, handler, null, messagesWanted);
        }

        public static void Register(ViewMessageEventHandler handler, Dispatcher dispatchTo, params ViewMessage[] messagesWanted)
        {
            Register(ViewTarget.None, handler, dispatchTo, messagesWanted);
        }

        public static void Register(ViewTarget clientId, ViewMessageEventHandler handler, Dispatcher dispatchTo, params ViewMessage[] messagesWanted)
        {
            lock (_clients)
                _clients.Add(new ViewMessageClient { ClientID = clientId, MessageHandler = handler, DispatchTo = dispatchTo, MessagesWanted = messagesWanted });
        }

        public static void Deregister(ViewTarget clientId)
        {
            lock (_clients)
                _clients.RemoveAll(c => c.ClientID == clientId);
        }

        public static void Broadcast(ViewMessage message, params ViewTarget[] targets)
        {
            Broadcast(message, null, targets);
        }

        public static void BroadcastAndWait(ViewMessage message, params ViewTarget[] targets)
        {
            BroadcastAndWait(message, null, targets);
        }

        /// <summary>
        /// Hands the message to each client that takes it and returns without waiting for them.
        /// </summary>
        public static void Broadcast(ViewMessage message, object data = null, params ViewTarget[] targets)
        {
            var args = new ViewMessageEventArgs(message, data, targets);
            foreach (var client in Recipients(args))
            {
                if (client.DispatchTo != null)
                    client.DispatchTo.BeginInvoke(client.MessageHandler, client, args);
                else
                    Task.Run(() => client.MessageHandler(client, args));
            }
            Sent(args);
        }

        /// <summary>
        /// Like Broadcast, but returns only after every client that takes the message has handled it.
        /// </summary>
        public static void BroadcastAndWait(ViewMessage message, object data = null, params ViewTarget[] targets)
        {
            var args = new ViewMessageEventArgs(message, data, targets);
            foreach (var client in Recipients(args))
            {
                if (client.DispatchTo != null && !client.DispatchTo.CheckAccess())
                    client.DispatchTo.Invoke(client.MessageHandler, client, args);
                else
                    client.MessageHandler(client, args);
            }
            Sent(args);
        }

        private static List<ViewMessageClient> Recipients(ViewMessageEventArgs args)
        {
            bool anyTarget = args.TargetIDs == null || args.TargetIDs.Length == 0 || args.TargetIDs.Contains(ViewTarget.Any);
            lock (_clients)
                return _clients.Where(c => (c.MessagesWanted == null || c.MessagesWanted.Length == 0 || c.MessagesWanted.Contains(args.Message))
                                           && (anyTarget || args.TargetIDs.Contains(c.ClientID))).ToList();
        }

        private static void Sent(ViewMessageEventArgs args)
        {
            args.Sent = true;
            args.TimeDispatched = DateTime.Now;
        }
    }
}
