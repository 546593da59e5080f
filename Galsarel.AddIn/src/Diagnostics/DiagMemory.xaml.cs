/*
 * Code-behind for the memory diagnostics view; it only loads the XAML-defined layout.
 */
using System.Runtime;
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.AddIn.Diagnostics
{
    /// <summary>
    /// Interaction logic for DiagMemory.xaml.
    /// </summary>
    public partial class DiagMemory : UserControl
    {
        #region Constructors...
        public DiagMemory()
        {
            InitializeComponent();
        }
        #endregion Constructors...
    }
}
