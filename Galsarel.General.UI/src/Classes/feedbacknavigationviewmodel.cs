/*
 * Holds a start URL and subscribes to view messages aimed at the main parent window as soon as it
 * is constructed. The handler's switch has no cases, so a received message leaves no state
 * changed.
 */
using Galsarel.General.Messenger;
using System.Windows.Threading;

namespace Galsarel.General.UI.Classes
{
    public class FeedbackNavigationViewModel
    {
        public FeedbackNavigationViewModel()
        {
            // Passes the dispatcher of the thread that constructs this object.
            ViewMessenger.Register(ViewTarget.MainParentWindow, MessageReceived, Dispatcher.CurrentDispatcher);
        }

        public string StartUrl { get; set; }


        #region MessageReceived
        private void MessageReceived(object sender, ViewMessageEventArgs e)
        {
            ViewMessage message = e.Message;
            switch (message)
            {

            }
        }
        #endregion
    }
}
