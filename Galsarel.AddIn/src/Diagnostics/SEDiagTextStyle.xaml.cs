/*
 * A WPF user control that holds a resource key and a Style in dependency properties. It sets
 * itself as DataContext, so bindings in its markup resolve against those properties.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.AddIn.Diagnostics
{
    public partial class SEDiagTextStyle : UserControl
    {
        /// <summary>
        /// No PropertyMetadata is given, so both values start as null and changes trigger no
        /// callback.
        /// </summary>
        public static readonly DependencyProperty ResKeyProperty = DependencyProperty.Register("ResKey", typeof(string), typeof(SEDiagTextStyle));
        public static readonly DependencyProperty ResStyleProperty = DependencyProperty.Register("ResStyle", typeof(Style), typeof(SEDiagTextStyle));

        public SEDiagTextStyle()
        {
            this.InitializeComponent();
            // This replaces any DataContext inherited from the parent, so outer bindings on this
            // control need an explicit source.
            this.DataContext = this;
        }

        [Bindable(true), Category("Content")]
        public string ResKey
        {
            get { return (string)GetValue(ResKeyProperty); }
            set { SetValue(ResKeyProperty, value); }
        }

        [Bindable(true), Category("Content")]
        public Style ResStyle
        {
            get { return (Style)GetValue(ResStyleProperty); }
            set { SetValue(ResStyleProperty, value); }
        }
    }
}
