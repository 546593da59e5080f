/*
 * Defines the payload of a view message and the client registration record, with a sample pair of
 * classes showing both sides of an exchange. SampleTarget registers its handler for one target and
 * one message type when constructed. SampleSender broadcasts that message with itself as the data,
 * once to that target and once with no target listed. The handler checks the message type and the
 * data's runtime type before casting. ViewMessageEventArgs carries the message kind, payload,
 * target list and timestamps, and ViewMessageClient holds a client's ID, wanted messages, handler
 * and dispatcher.
 */
using System;
using System.Collections.Generic;

namespace Galsarel.General.Messenger
{
    class SampleTarget
    {
        public SampleTarget()
        {
            ViewMessenger.Register (ViewTarget.SampleTarget, MessageReceived, ViewMessage.SampleCommand );
        }

        private void MessageReceived (object sender, ViewMessageEventArgs e)
        {
            ViewMessage message = e.Message;
            if (message == ViewMessage.SampleCommand)
            {
                // The is test keeps the as cast below from yielding null for any other payload
                // type.
                if (e.Data is SampleSender)
                {
                    SampleSender ss = e.Data as SampleSender;
                }
            }
        }
    }

    class SampleSender
    {
        public string SomeData {get; set;}
        public void SomeAction ()
        {
            ViewMessenger.Broadcast(ViewMessage.SampleCommand, this, ViewTarget.SampleTarget);
            // No targets are passed here, so the params array arrives empty rather than null.
            ViewMessenger.Broadcast(ViewMessage.SampleCommand, this);
        }
    }

    /// <summary>
    /// All ViewMessageServices must have a ViewMessageclient registered. The Client has a list of view ids(clientid)
    /// that it will accept (any that if target id is empty or null or 0) and a list of accepted messages ( MessagesWanted)
    /// and the messagehandler (like an event handler)
    /// </summary>
    public class ViewMessageClient
    {
        public ViewTarget ClientID { get; set; }
        public ViewMessage[] MessagesWanted { get; set; }
        public ViewMessageEventHandler MessageHandler { get; set; }
        public System.Windows.Threading.Dispatcher DispatchTo { get; set; }

    }

    public class ViewMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Each instance gets a fresh MessageID and the local creation time; TimeDispatched keeps
        /// its default value until something sets it.
        /// </summary>
        public ViewMessageEventArgs()
        {
            MessageID = Guid.NewGuid();
            TargetIDs = null;
            Message = ViewMessage.None;
            Data = null;
            Sent = false;
            Handled = false;
            TimeRequested = DateTime.Now;
        }
        /// <summary>
        /// Chaining to this() sets the ID and timestamp before the supplied message, data and
        /// targets are stored.
        /// </summary>
        public ViewMessageEventArgs (ViewMessage msg, object data, params ViewTarget[] targetIDs):this()
        {
            Message = msg;
            Data = data;
            TargetIDs = targetIDs;
        }

        public Guid MessageID {get;private set;}
        public ViewTarget[] TargetIDs {get;set;}
        public ViewMessage Message { get; set; }
        public object Data { get; set; }
        public ViewMessageClient Sender {get;set;}

        public bool Sent { get; set; }
        public bool Handled { get; set; }

        public DateTime TimeRequested { get; set; }
        public DateTime TimeDispatched { get; set; }

    }

    internal class ViewTargetCollection : List<ViewTarget>
    {

    }
}
