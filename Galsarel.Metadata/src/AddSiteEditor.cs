/*
 * Opens the add-site panel as a modal dialog on the WPF UI thread, owned by the host's parent
 * window, and returns the dialog's result.
 */
using System;
using System.Windows;
using Galsarel.Hermes;
using Galsarel.Metadata.UI;
using Galsarel.General.Interfaces;
using System.Windows.Controls;
using System.Windows.Interop;
using Galsarel.General;
using Galsarel.General.Messenger;
using Galsarel.Metadata.ContentVM;
using Galsarel.Metadata.Interfaces;
using Galsarel.Diagnostics.Client;

namespace Galsarel.Metadata
{
    public class AddSiteEditor
    {
        public static bool? EditAccountSettings(TContentType contentType, TProvider provider)
        {
            bool? retValue = null;
            // Invoke is synchronous, so retValue is set before the method returns, even when
            // called from a background thread.
            Application.Current.Dispatcher.Invoke((Action)(() => {
                AddSitePanelVM vm = new AddSitePanelVM(contentType, provider);
                WindowInteropHelper wih = new WindowInteropHelper(vm.View);
                // Gives the dialog the host's native window as owner, so it stays above that
                // window.
                wih.Owner = HermesManager.Instance.ParentWindowHandle;
                vm.View.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                retValue = vm.View.ShowDialog();
                wih.Owner = IntPtr.Zero;
            }));
            return retValue;
        }
    }
}
