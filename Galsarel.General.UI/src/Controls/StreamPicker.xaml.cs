/*
 * Lets the user pick a stream from a list and exposes the choice as the two-way Selection
 * property, with the list's data coming from a StreamPickerVM set as the layout root's
 * DataContext.
 */
using Galsarel.General.Controls;
using Galsarel.General.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Galsarel.General.UI.Controls
{
    /// <summary>
    /// Interaction logic for StreamPicker.xaml
    /// </summary>
    public partial class StreamPicker : UserControl
    {
        #region Ctor
        public StreamPicker()
        {
            InitializeComponent();

            // The view model goes on LayoutRoot rather than the control, so the control's own
            // DataContext is still inherited.
            LayoutRoot.DataContext = new StreamPickerVM();
        }
        #endregion

        #region Dependency property definitions

        /// <summary>
        /// Selection
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register("Selection", typeof(IContentItem), typeof(StreamPicker), 
                                                                                          new FrameworkPropertyMetadata(null, 
                                                                                          FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null));

        [System.ComponentModel.Bindable(true), System.ComponentModel.Category("Content")]
        public IContentItem Selection
        {
            get { return (IContentItem)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Only a non-null item is copied, so clearing the list selection leaves Selection holding
        /// the last picked stream.
        /// </summary>
        private void Stream_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.StreamItems.SelectedItem != null)
            {
                this.Selection = (IContentItem)this.StreamItems.SelectedItem;
            }
        }
        #endregion
    }
}
