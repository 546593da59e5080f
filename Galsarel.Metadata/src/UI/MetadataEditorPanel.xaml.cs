/*
 * Shows the MetadataEditorPanelVM given as DataContext: it hooks the model's events when the
 * context is set, puts the selected item's panel into PanelHost and passes list selections on to
 * the model. OK saves and closes only when the check finds no errors; Cancel closes with a false
 * result.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galsarel.Metadata.Interfaces;

namespace Galsarel.Metadata.UI
{
    /// <summary>
    /// The metadata editor: the items on the left, the selected item's (or the group's) editor on
    /// the right. OK checks every item and saves when nothing is wrong.
    /// </summary>
    public partial class MetadataEditorPanel : UserControl
    {
        public MetadataEditorPanel()
        {
            InitializeComponent();
            // The handlers are hooked each time a MetadataEditorPanelVM becomes the context; any
            // other context is ignored.
            DataContextChanged += (s, e) =>
            {
                if (VM == null)
                    return;
                VM.PropertyChanged += VM_PropertyChanged;
                // The model can put any of its panels into the host by index.
                VM.ChangePanel += (o, index) => PanelHost.Content = VM.Panels[index];
                ShowItemPanel();
            };
        }

        private MetadataEditorPanelVM VM { get { return DataContext as MetadataEditorPanelVM; } }

        private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedIndex")
                ShowItemPanel();
        }

        private void ShowItemPanel()
        {
            // An out-of-range index, such as -1 for no selection, leaves the current panel shown.
            if (VM.SelectedIndex >= 0 && VM.SelectedIndex < VM.Items.Count)
                PanelHost.Content = VM.Panels.FirstOrDefault(p => p.DataContext == VM.Items[VM.SelectedIndex]);
        }

        private void ItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ItemList.SelectedItems.Count > 0)
            {
                VM.ProcessSelectionChange(ItemList.SelectedItems, ItemList.SelectedItem as IMetadataEditorContentVM);
                // With several items selected the host is left as the model's ChangePanel sets it.
                if (ItemList.SelectedItems.Count == 1)
                    ShowItemPanel();
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The check runs first; saving follows only when HasErrors is false, and otherwise the
            // dialog stays open.
            VM.CheckValidity();
            if (!VM.HasErrors)
            {
                VM.SaveAll();
                Window.GetWindow(this).DialogResult = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).DialogResult = false;
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            VM.ResetAll();
        }
    }
}
