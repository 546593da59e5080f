/*
 * Connects a diagnostics controller to the view messaging system so that it can react when a
 * diagnostics view is added or destroyed.
 */
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows;
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.Hermes;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook;
using Galsarel.General.Messenger;
using Galsarel.General.Interfaces;

namespace Galsarel.AddIn
{
    public class AddInDiagnostics
    {
        #region Constructors...
        public AddInDiagnostics()
        {
            // Registers under the DiagnosticsController target for only the two diagnostics view
            // messages. Handlers are tied to the dispatcher of the thread that creates this
            // object, so it should be built on the UI thread.
            ViewMessenger.Register(ViewTarget.DiagnosticsController, MessageHandler, Dispatcher.CurrentDispatcher,
                ViewMessage.DiagnosticsViewAdd, ViewMessage.DiagnosticsViewDestroy);
        }
        #endregion Constructors...

        #region Event Handlers...
        void MessageHandler(object sender, ViewMessageEventArgs e)
        {
           switch (e.Message)
            {
                case ViewMessage.DiagnosticsViewAdd:
                     break;
                case ViewMessage.DiagnosticsViewDestroy:
                    break;
            }
        }
        #endregion Event Handlers...
    }
}
