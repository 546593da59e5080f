/*
 * Code-behind for the choice editor. When the combo box selection changes, it selects each node
 * whose Name equals the chosen node's Name and deselects the rest.
 */
using Galsarel.General.UI.Configuration.TypeVM;
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration
{
    /// <summary>
    /// Interaction logic for lschoice.xaml
    /// </summary>
    public partial class LSChoice : UserControl
    {
        public LSChoice()
        {
            InitializeComponent();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChoiceNode node = (ChoiceNode)(((ComboBox)sender).SelectedItem);
            // The items must come from a ChoiceNodeList, and each IsSelected change also updates
            // IsChanged.
            foreach (ChoiceNode n in (ChoiceNodeList)(((ComboBox)sender).Items.SourceCollection))
            {
                n.IsSelected = n.Name == node.Name;
            }
        }
    }
}
