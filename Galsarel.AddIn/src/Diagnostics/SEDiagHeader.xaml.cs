/*
 * Header control for diagnostics panels that displays a bindable Title. It uses itself as its
 * DataContext, so its XAML binds to its own dependency property.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.AddIn.Diagnostics
{
    /// <summary>
    /// Interaction logic for SEDiagHeader.xaml
    /// </summary>
    public partial class SEDiagHeader : UserControl
    {
        public SEDiagHeader()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        #region Dependency Properties
        /// <summary>
        /// Registered with no default metadata, so Title is null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SEDiagHeader));
        [Bindable(true), Category("Content")]
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        #endregion
    }
}
