/*
 * Wraps an ICommand together with a status text and an enabled flag so a view can bind to all
 * three and hear when any of them changes. Each setter compares the new value with the stored one
 * and raises PropertyChanged only when they differ. The two shorter constructors chain to the
 * three-argument one, so status defaults to null and enabled defaults to true.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Engage.ViewModels
{
    /// <summary>
    /// View model for a generic, platform neutral command click button. The command will be defined in the ContextMenu in the Views.
    /// </summary>
    public class CommandViewModel : INotifyPropertyChanged
    {
        private ICommand m_command;
        private string m_status;
        private bool m_enabled;
        public CommandViewModel(ICommand command) : this(command, null, true)
        {
            
        }

        public CommandViewModel(ICommand command, string status) : this (command, status, true)
        {

        }

        public CommandViewModel(ICommand command, string status, bool enabled)
        {
            m_command = command;
            m_status = status;
            m_enabled = enabled;
        }

        public ICommand Command
        {
            get
            {
                return m_command;
            }
            set
            {
                // ICommand is an interface, so this is a reference comparison: assigning the same
                // command object again raises no event.
                if (value != m_command)
                {
                    m_command = value;
                    FirePropertyChanged();
                }
            }
        }

        public string Status
        {
            get
            {
                return m_status;
            }

            set
            {
                // String inequality compares contents, so assigning an equal string raises no
                // event.
                if (value != m_status)
                {
                    m_status = value;
                    FirePropertyChanged();
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return m_enabled;
            }

            set
            {
                if (value != m_enabled)
                {
                    m_enabled = value;
                    FirePropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling setter's property name, for example "Enabled", so
        /// listeners learn which property changed.
        /// </summary>
        private void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // handler list, even if a subscriber detaches between them.
            var handler = PropertyChanged;
            if ( handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
