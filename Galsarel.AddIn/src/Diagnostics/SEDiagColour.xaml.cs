/*
 * Small user control that shows a colour entry, made of a resource key and the brush it maps to,
 * both exposed as bindable dependency properties.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Galsarel.AddIn.Diagnostics
{
    /// <summary>
    /// Interaction logic for SEDiagColour.xaml
    /// </summary>
    public partial class SEDiagColour : UserControl
    {
        public SEDiagColour()
        {
            this.InitializeComponent();
            // Setting the control as its own DataContext lets the XAML bind directly to ResKey and
            // Brush. A DataContext inherited from the parent is replaced by this.
            this.DataContext = this;
        }

        #region Dependency Properties
        /// <summary>
        /// Registered with no default metadata, so the value is null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty ResKeyProperty = DependencyProperty.Register("ResKey", typeof(string), typeof(SEDiagColour));
        [Bindable(true), Category("Content")]
        public string ResKey
        {
            get { return (string)GetValue(ResKeyProperty); }
            set { SetValue(ResKeyProperty, value); }
        }

        /// <summary>
        /// Typed as SolidColorBrush, so gradient or other brush kinds cannot be assigned to it.
        /// </summary>
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(SolidColorBrush), typeof(SEDiagColour));
        [Bindable(true), Category("Content")]
        public SolidColorBrush Brush
        {
            get { return (SolidColorBrush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }
        #endregion
    }
}
