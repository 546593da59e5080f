/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.General.UI.Controls
{
    public partial class IdleSpinner : UserControl
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public IdleSpinner()
        {
            InitializeComponent();
        }
    }
}
