using System;
using System.ComponentModel;
using System.Windows.Input;
using Galsarel.General.Commands;

namespace Galsarel.Outlook.Upload
{
    /// <summary>
    /// View model of the name prompt asking for a new folder's name.
    /// </summary>
    public class NewFolderWindowVM : INotifyPropertyChanged
    {
        private string m_Name = String.Empty;

        /// <summary>
        /// Raised when the user confirms a name.
        /// </summary>
        public event EventHandler AddFolder;

        /// <summary>
        /// Raised when the user cancels; the prompt has no cancel button, so closing it cancels.
        /// </summary>
        public event EventHandler Cancel;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        public ICommand OKButtonCommand
        {
            get { return new SimpleCommand(e => AddFolder?.Invoke(this, EventArgs.Empty)); }
        }
    }
}
