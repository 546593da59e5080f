/*
 * Drives a modal WPF dialog in which the user picks resolutions for the sync conflicts held by the
 * shared HermesManager instance. The constructor creates the window, subscribes to the shared
 * list's collection and per-conflict status events, and computes the initial state. Show then
 * binds the window to this object and blocks until it closes. Every list change or status change
 * reruns UpdateStatus, which sets the status text, the remaining-count text, whether the confirm
 * text is shown and whether OK is enabled. OK executes each conflict's chosen resolution and drops
 * those that succeed, while Cancel resets every resolution to none; both clear the manager's
 * ShowConflictDialog flag and close the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Galsarel.General.Resources;
using Galsarel.Hermes;
using Galsarel.General.Commands;
using Galsarel.General.Messenger;
using Galsarel.Hermes.SyncConflicts;
using Galsarel.Outlook.UI.SyncConflicts;
namespace Galsarel.Outlook
{
    #region SyncConflictsDialogVM

    /// <summary>
    /// SyncConflictsDialogVM Class.
    /// </summary>
    public class SyncConflictsDialogVM : INotifyPropertyChanged
    {
        #region SyncConflictsDialogVM

        /// <summary>
        /// The single window this object drives, created in the constructor and used by Show and
        /// both commands. Both commands close it, and a closed WPF window cannot be shown again, so
        /// one instance of this class serves one showing.
        /// </summary>
        SyncConflictsDialog m_dialog;

        #endregion

        #region Public Properties

        /// <summary>
        /// Conflicts property.
        /// </summary>
        public SyncConflictList Conflicts
        {
            // Nothing is stored here: each read goes to the process-wide HermesManager instance,
            // so this dialog and any other code reading it share one list.
            get { return HermesManager.Instance.Conflicts; }
        }

        #region Status

        /// <summary>
        /// Status.
        /// </summary>
        private string m_Status;

        /// <summary>
        /// Public API for the m_Status.
        /// </summary>
        public string Status
        {
            get { return m_Status; }
            set
            {
                // The equality check keeps PropertyChanged from firing when UpdateStatus writes
                // the same value again; the other settable properties below follow the same
                // pattern.
                if (m_Status != value)
                {
                    m_Status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        #endregion

        #region OkButtonEnabled

        /// <summary>
        /// OkButtonEnabled.
        /// </summary>
        private bool m_OkButtonEnabled;

        /// <summary>
        /// Public API for the m_OkButtonEnabled.
        /// </summary>
        public bool OkButtonEnabled
        {
            get { return m_OkButtonEnabled; }
            set
            {
                if (m_OkButtonEnabled != value)
                {
                    m_OkButtonEnabled = value;
                    OnPropertyChanged("OkButtonEnabled");
                }
            }
        }

        #endregion

        #region OkButtonVisible

        /// <summary>
        /// OkButtonVisible.
        /// </summary>
        private Visibility m_OkButtonVisible;

        /// <summary>
        /// Public API for the m_OkButtonVisible.
        /// </summary>
        public Visibility OkButtonVisible
        {
            get { return m_OkButtonVisible; }
            set
            {
                if (m_OkButtonVisible != value)
                {
                    m_OkButtonVisible = value;
                    OnPropertyChanged("OkButtonVisible");
                }
            }
        }

        #endregion

        #region ConfirmTextVisible

        /// <summary>
        /// ConfirmTextVisible.
        /// </summary>
        private Visibility m_ConfirmTextVisible = Visibility.Collapsed;

        /// <summary>
        /// Public API for the m_ConfirmTextVisible.
        /// </summary>
        public Visibility ConfirmTextVisible
        {
            get { return m_ConfirmTextVisible; }
            set
            {
                if (m_ConfirmTextVisible != value)
                {
                    m_ConfirmTextVisible = value;
                    OnPropertyChanged("ConfirmTextVisible");                   
                }
            }
        }

        #endregion

        #region Label_PendingConflicts

        /// <summary>
        /// Label_PendingConflicts.
        /// </summary>
        private string m_Label_PendingConflicts;

        /// <summary>
        /// Public API for the m_Label_PendingConflicts.
        /// </summary>
        public string Label_PendingConflicts
        {
            get { return m_Label_PendingConflicts; }
            set
            {
                if (m_Label_PendingConflicts != value)
                {
                    m_Label_PendingConflicts = value;
                    OnPropertyChanged("Label_PendingConflicts");
                }
            }
        }

        #endregion

        #region ConflictsRemaining

        /// <summary>
        /// ConflictsRemaining.
        /// </summary>
        private string m_ConflictsRemaining;

        /// <summary>
        /// Public API for the m_ConflictsRemaining.
        /// </summary>
        public string ConflictsRemaining
        {
            get { return m_ConflictsRemaining; }
            set
            {
                if (m_ConflictsRemaining != value)
                {
                    m_ConflictsRemaining = value;
                    OnPropertyChanged("ConflictsRemaining");
                }
            }
        }

        #endregion

        
        #endregion

        #region Commands

        /// <summary>
        /// CancelCommand.
        /// </summary>
        public ICommand CancelButtonCommand { get { return new SimpleCommand(e =>
                    {
                        // cancel resolutions
                        foreach (SyncConflict conflict in Conflicts.Conflicts)
                        {
                            // The list is shared and outlives this dialog, so choices left in
                            // place would still be set the next time it is read; None is also what
                            // UpdateStatus counts as unresolved.
                            conflict.Resolution = ConflictResolution.None;
                        }

                        // Cleared on Cancel as well as on OK, so the shared manager's flag ends
                        // false either way.
                        HermesManager.Instance.ShowConflictDialog = false;

                        // close
                        m_dialog.DialogResult = false;

                        m_dialog.Close();

                    }); } }



        /// <summary>
        /// OkCommand.
        /// </summary>
        public ICommand OkButtonCommand
        {
            get
            {
                return new SimpleCommand(
                    e =>
                    {
                        List<SyncConflict> toRemove = new List<SyncConflict>();

                        // execute any resolution changes
                        foreach (SyncConflict conflict in Conflicts.Conflicts)
                        {
                            // The return value of Execute decides the outcome: a conflict that
                            // returns true is dropped below, and one that returns false stays in
                            // the shared list.
                            if (conflict.Execute())
                            {
                                // remove from list, can't remove while iterating
                                toRemove.Add(conflict);
                            }
                        }
                        
                        // remove any conflicts that are resolved
                        foreach (SyncConflict conflict in toRemove)
                        {
                            Conflicts.Remove(conflict);
                        }

                       // Sent only after every conflict has been executed and the resolved ones
                       // removed, so a refresh reflects all the applied resolutions.
                       ViewMessenger.Broadcast(ViewMessage.MSG_RefreshConversationItems);

                        HermesManager.Instance.ShowConflictDialog = false;

                        // close
                        m_dialog.DialogResult = true;
                        m_dialog.Close();
                    });
            }
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged.
        /// </summary>
        /// <param name="property">The property.</param>
        void OnPropertyChanged(string property)
        {
            // With no subscriber the event field is null and nothing is raised; this is the case
            // for the initial UpdateStatus in the constructor, since nothing can have subscribed
            // to a new object yet.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SyncConflictsDialogVM()
        {
            m_dialog = new SyncConflictsDialog();
            // Attached before the first UpdateStatus, so from here on any add or remove on the
            // shared list reruns UpdateStatus.
            Conflicts.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Conflicts_CollectionChanged);
            // Lets a change to a single conflict, not only adds and removes, recompute the
            // remaining count and the OK state.
            Conflicts.ConflictStatusChanged += new EventHandler<SyncConflict>(Conflicts_ConflictStatusChanged);

            // Fills Status, the OK state and the confirm text before the window is bound in Show,
            // so the first render already shows them.
            UpdateStatus();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Show.
        /// </summary>
        /// <returns></returns>
        public bool? Show()
        {
            if (m_dialog != null)
            {
                // Bound here rather than in the constructor; the window's bindings read the
                // properties above from this point on.
                m_dialog.DataContext = this;

                m_dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                // Blocks until the window closes and returns its DialogResult: true after OK,
                // false after Cancel, and false when the window is closed another way, since WPF
                // reports false when DialogResult was never set.
                return m_dialog.ShowDialog();
            }
            return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Conflicts_CollectionChanged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        void Conflicts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// Conflicts_ConflictStatusChanged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        void Conflicts_ConflictStatusChanged(object sender, SyncConflict e)
        {
            UpdateStatus();
        }

        /// <summary>
        /// UpdateStatus.
        /// </summary>
        void UpdateStatus()
        {
            Status = string.Format(Strings.Label_SyncIssues, Galsarel.Hermes.HermesManager.Instance.Conflicts.Count);
            // Counts the conflicts still at ConflictResolution.None, that is, those with no
            // resolution chosen.
            int remaining = 0;
            foreach (SyncConflict conflict in Conflicts.Conflicts)
            {
                if (conflict.Resolution == ConflictResolution.None)
                {
                    remaining++;
                }
            }

            // Three cases: with 5 conflicts and remaining 5, nothing has been chosen, so OK is
            // disabled. Remaining 0 means every conflict has a choice, and OK is enabled without
            // the confirm text. Remaining 2 shows the confirm text with 2 pending. An empty list
            // gives 0 == 0 and lands in the first case, so OK stays disabled.
            if (remaining == Conflicts.Conflicts.Count)
            {
                // no changes, hide confirm text
                ConfirmTextVisible = Visibility.Collapsed;
                // disable ok
                OkButtonEnabled = false;
            }
            else if (remaining == 0)
            {
                // nothing left to do
                ConfirmTextVisible = Visibility.Collapsed;
                OkButtonEnabled = true;
            }
            else
            {
                // tell user how many remain
                ConflictsRemaining = string.Format(Strings.Label_PendingConflicts, remaining);
                // ConflictsRemaining is rewritten only in this branch; in the other two it keeps
                // its last value while ConfirmTextVisible is collapsed.
                ConfirmTextVisible = Visibility.Visible;
                OkButtonEnabled = true;
            }
        }

        #endregion
    }
    #endregion
}
