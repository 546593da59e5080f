namespace Engage.ViewModels
{
    using System.ComponentModel;
    using ZenvoLin;
    using System.Windows;
    using System.Reactive;
    using System.Reactive.Linq;
    using ZenvoLin.Client;
    using ZenvoLin.Client.Extensions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// ViewModel which presents an IItemProperty
    /// </summary>
    public class ItemPropertyViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets/sets the display name of the property.
        /// </summary>
        /// <value>
        /// The display name of the property.
        /// </value>
        public string DisplayName 
        {
            get
            {
                return m_displayName;
            }

            set
            {
                m_displayName = value;
                // Raised on every set, even when the value is unchanged. The explicit name equals
                // what CallerMemberName would supply.
                FirePropertyChanged("DisplayName");
            }
        }

        private string m_displayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemPropertyViewModel" /> class.
        /// </summary>
        /// <param name="property">The IItemProperty.</param>
        public ItemPropertyViewModel(IItemProperty property)
        {
            // Writes the backing field directly, so no PropertyChanged is raised during
            // construction.
            m_displayName = property.getDisplayName().std_str();
        }

        #region Notify Support

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot turn the invocation into a null call.
            var handlers = PropertyChanged;
            if (handlers != null)
            {
                handlers(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
