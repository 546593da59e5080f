/*
 * A WPF user control whose code-behind only loads its markup and exposes the tvwItems tree view so
 * outside code can fill and read it.
 */
#region usings

using System.Windows;
using System.Windows.Controls;

#endregion usings

namespace Galsarel.Outlook.UI
{
    /// <summary>
    /// Interaction logic for HierarchyView.xaml
    /// </summary>
    public partial class HierarchyView : UserControl
    {
        public HierarchyView()
        {
            InitializeComponent();
        }

        public TreeView TVItems
        {
            get
            {
                return tvwItems;
            }
        }
    }


}
