using System.Windows;
using Galsarel.General.Interfaces;

namespace Galsarel.Outlook.UI.Navigation
{
    /// <summary>
    /// Shows its OutlookNavigatorVM's folders in a HierarchyView; the selected folder becomes the
    /// view model's Selected.
    /// </summary>
    public partial class OutlookNavigator : Window
    {
        public OutlookNavigator()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            OutlookNavigatorVM vm = (OutlookNavigatorVM)DataContext;
            hierarchy.TVItems.ItemTemplate = (DataTemplate)FindResource("FolderTemplate");
            hierarchy.TVItems.ItemsSource = vm.Folders;
            hierarchy.TVItems.SelectedItemChanged += (s, args) => vm.Selected = args.NewValue as IContentItem;
        }
    }
}
