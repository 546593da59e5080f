using System.Windows.Controls;
using Galsarel.General.Controls;
using Galsarel.Metadata.TypeVM;

namespace Galsarel.Metadata.UI.TypeUI
{
    /// <summary>
    /// The editor of a choice field: the nodes picked in the list become the view model's
    /// selection through its SelectionChangedCommand.
    /// </summary>
    public partial class MDChoice : UserControl
    {
        public MDChoice()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                var vm = DataContext as MDChoiceVM;
                if (vm != null)
                    ChoiceList.SelectionMode = vm.IsMultiChoice ? SelectionMode.Multiple : SelectionMode.Single;
            };
        }

        private void ChoiceList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var vm = DataContext as MDChoiceVM;
            if (vm == null)
                return;
            var list = new ChoiceTagNodeList();
            foreach (ChoiceNode node in ChoiceList.SelectedItems)
                list.Add(new ChoiceTagNode(node));
            vm.SelectionChangedCommand.Execute(list);
        }
    }
}
