/*
 * Backs a dialog for naming a new stream. The bound Name is checked against existing streams only
 * when the OK command runs, and OnAddStream is raised only if that check passes; the Cancel
 * command raises OnCancel. A failed check sets IsInvalid and InvalidEntryError, and any later
 * change to Name clears IsInvalid through OnPropertyChanged, so the error state lasts until the
 * user edits the name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Galsarel.General;
using Galsarel.General.Commands;
using Galsarel.General.Interfaces;
using Galsarel.General.Resources;

namespace Galsarel.Outlook.Streams
{
    /// <summary>
    /// View model for NewStreamDialog
    /// </summary>
    public class NewStreamVM : INotifyPropertyChanged
    {
        //max aloowed length of stream name
        readonly int c_maxNameLength = 255;

        #region Ctor
        
        public NewStreamVM()
        {
            // The tooltip is formatted with the length limit, so it reports the same 255 that
            // IsStreamNameValid enforces.
            m_NamePromptToolTip = string.Format(Strings.Tooltip_StreamName, c_maxNameLength);
        }

        #endregion

        #region Fields
        private string m_DialogTitle = Strings.Title_AddNewStream;
        private string m_NamePrompt = Strings.Label_NewStreamName;
        private string m_NamePromptToolTip = String.Empty;
        private string m_Name = String.Empty;
        private bool m_IsInvalid = false;
        private string m_InvalidEntryError = String.Empty;
        private string m_CancelButtonLabel = Strings.Common_Button_Cancel;
        private string m_OKButtonLabel = Strings.Button_AddStream;

        #endregion

        #region Public Events

        /// <summary>
        /// Indicates that the user has added stream and clicks ok
        /// </summary>
        public event EventHandler OnAddStream;

        /// <summary>
        /// Indicates that the user clicks cancel.
        /// </summary>
        public event EventHandler OnCancel;
        #endregion

        #region Public Properties

        public string DialogTitle
        {
            get { return m_DialogTitle; }
        }

        public string NamePrompt
        {
            get { return m_NamePrompt; }
        }

        public string NamePromptToolTip
        {
            get { return m_NamePromptToolTip; }
        }

        /// <summary>
        /// Setting an equal value does nothing; a different value raises the Name notification,
        /// which also resets IsInvalid.
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                if (this.m_Name != value)
                {
                    this.m_Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public bool IsInvalid
        {
            get
            {
                return this.m_IsInvalid;
            }
            set
            {
                if (this.m_IsInvalid != value)
                {
                    this.m_IsInvalid = value;
                    OnPropertyChanged("IsInvalid");
                }
            }
        }

        /// <summary>
        /// Written by IsStreamNameValid and not cleared when IsInvalid resets, so after an edit the
        /// previous message text remains here.
        /// </summary>
        public string InvalidEntryError
        {
            get
            {
                return this.m_InvalidEntryError;
            }
            set
            {
                if (this.m_InvalidEntryError != value)
                {
                    this.m_InvalidEntryError = value;
                    OnPropertyChanged("InvalidEntryError");
                }
            }
        }

        public string CancelButtonLabel
        {
            get { return m_CancelButtonLabel; }
        }

        public string OKButtonLabel
        {
            get { return m_OKButtonLabel; }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A change to Name first sets IsInvalid to false, which raises its own IsInvalid
        /// notification before the Name notification below is sent.
        /// </summary>
        private void OnPropertyChanged(string property)
        {
            if (property.Equals("Name"))
            {
                this.IsInvalid = false;
            }

            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Determines whether the stream name supplied is valid.
        /// </summary>
        /// <param name="name">The stream name.</param>
        /// <returns>True if this is a valid stream name; otherwise false.</returns>
        private bool IsStreamNameValid(string name)
        {
            // Existing streams come from the shared ContentManager items, filtered by IsStream,
            // and are looked up again on every validation.
            List<IContentItem> streams = ContentManager.Instance.Items.FindAll(e => e.IsStream);

            // The three checks run one after another without returning early, so each failing
            // check overwrites InvalidEntryError and the last failure wins; for example, a
            // 300-character name matching an existing stream shows the too-long message.
            if (string.IsNullOrWhiteSpace(name))
            {
                InvalidEntryError = Strings.Error_StreamNameEmpty;
                IsInvalid = true;
            }

            // Both sides are lowered with ToLowerInvariant, so names differing only in case, such
            // as Reports and reports, count as duplicates.
            if ((streams.Any(e => e.Name.ToLowerInvariant().Equals(name.ToLowerInvariant()))))
            {
                InvalidEntryError = Strings.Error_DuplicateStreamName;
                IsInvalid = true;
            }

            // A name of exactly 255 characters passes; 256 or more fails.
            if (name.Length > c_maxNameLength)
            {
                InvalidEntryError = Strings.Error_StreamNameTooLong;
                IsInvalid = true;
            }
            // The result is read back from IsInvalid rather than from a local flag, so it depends
            // on the Name setter having reset it after the last edit.
            return !IsInvalid;
        }
        #endregion

        #region Commands

        /// <summary>
        /// Command that simply raises the onCancel event.
        /// </summary>
        public ICommand CancelButtonCommand
        {
            get
            {
                // A new SimpleCommand is built on each read of the property; it raises OnCancel
                // with null event args when handlers exist.
                return new SimpleCommand(e =>
                {
                    if (OnCancel != null)
                    {
                        this.OnCancel(this, null);
                    }
                });

            }
        }
        /// <summary>
        /// Command that checks if the stream name is valid and raises the onAddStream event.
        /// </summary>
        public ICommand OKButtonCommand
        {
            get
            {
                return new SimpleCommand(e =>
                {
                    // Validates the backing field directly; OnAddStream, with null args, is raised
                    // only for a name that passed every check, so subscribers can read Name as
                    // accepted.
                    if (IsStreamNameValid(this.m_Name))
                    {
                        if (this.OnAddStream != null)
                        {
                            this.OnAddStream(this, null);
                        }             
                    }
                });
            }
        }
        #endregion
    }
}
