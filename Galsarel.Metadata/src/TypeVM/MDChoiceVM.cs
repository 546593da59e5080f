/*
 * Presents a single- or multi-choice metadata field as a bindable view model. The full list of
 * options is kept in m_Choices and the picked ones in m_Selection, and both are mirrored into a
 * TValueSet. Options that m_Choices reports as added through its change events are indexed by
 * their TSetValue Id in m_choiceIndex. Selection and value-set updates resolve incoming nodes
 * through that index, so they hold the instances from the choice list. A read-write field loads
 * its value set on a background task that pushes list updates onto the UI dispatcher, and a
 * selection that arrives before its options exist is held in m_savedSelection until the value set
 * is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Galsarel.Hermes;
using System.Collections.Specialized;
using Galsarel.Metadata.Interfaces;
using System.Windows.Media.Animation;
using Galsarel.General.Commands;
using Galsarel.General.Controls;
using Galsarel.Metadata.UI.TypeUI;

namespace Galsarel.Metadata.TypeVM
{
    public class MDChoiceVM : MDTypeBase, IMDChoice  
    {
        #region Member Variables
        /// <summary>
        /// A new random identifier for each instance, returned by ID; it is not taken from the
        /// loaded field.
        /// </summary>
        private Guid m_id = System.Guid.NewGuid();
        private bool m_IsMultiChoice;
        private String m_Filter = "";
        private UserControl m_preferredUI;
        private bool m_IsDownloadingInfo;
        private bool m_IsFiltered;
        /// <summary>
        /// A selection held for later use, paired with m_isSavedSelectionValid; the ValueSet setter
        /// applies it only when that flag is set, then clears both.
        /// </summary>
        private ChoiceNodeList m_savedSelection;
        private bool m_isSavedSelectionValid;

        ChoiceNodeList m_Choices = new ChoiceNodeList();        
        /// <summary>
        /// Maps a TSetValue Id to its ChoiceNode in m_Choices. It is filled and emptied only by
        /// m_Choices_CollectionChanged, and when two options share an Id the first one added is
        /// kept.
        /// </summary>
        Dictionary<int, ChoiceNode> m_choiceIndex = new Dictionary<int, ChoiceNode>(); 
        ChoiceNodeList m_Selection = new ChoiceNodeList();
        TValueSet m_ValueSet;
        #endregion

        #region Constructor/Disposal
        /// <summary>
        /// Both lists are hooked here, so every constructor path has index upkeep and change
        /// tracking in place before any data is loaded.
        /// </summary>
        public MDChoiceVM()
        {
            m_Choices.CollectionChanged += m_Choices_CollectionChanged;
            m_Selection.CollectionChanged += m_Selection_CollectionChanged;
        }

        /// <summary>
        /// Chains to the default constructor first, so the handlers are attached before LoadData
        /// fills the choice list.
        /// </summary>
        public MDChoiceVM(TChoiceField data) : this()
        {
            LoadData(data);
        }
 
        ~MDChoiceVM()
        {
            Dispose();
        }

        /// <summary>
        /// Detaches both list handlers before clearing the lists, so the clears do not call back
        /// into the index or the change tracking. It then drops the cached UI and disposes the
        /// value set, and SuppressFinalize keeps the finalizer from running this again after an
        /// explicit call.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            m_Choices.CollectionChanged -= m_Choices_CollectionChanged;
            m_Selection.CollectionChanged -= m_Selection_CollectionChanged;

            if (m_preferredUI != null)
            {
                m_preferredUI = null;
            }
            if (m_Selection != null)
            {
                m_Selection.Clear(true);
                m_Selection = null;
            }
            if (m_Choices != null)
            {
                m_Choices.Clear(true);
                m_Choices = null;
            }
            if (m_ValueSet != null)
            {
                m_ValueSet.Dispose();
                m_ValueSet = null;
            }
        }
        #endregion

        #region Properties
        public override System.Guid ID
        {
            get
            {
                return m_id;
            }
        }

        public bool IsMultiChoice
        {
            get
            {
                return m_IsMultiChoice;
            }
            set
            {
                if (m_IsMultiChoice != value)
                {
                    m_IsMultiChoice = value;
                    OnPropertyChanged("IsMultiChoice");
                }
            }
        }

        public string Filter
        {
            get
            {
                return m_Filter;
            }
            set
            {
                if (m_Filter != value)
                {
                    m_Filter = value;
                    OnPropertyChanged("Filter");
                }
            }
        }

        public bool IsFiltered
        {
            get
            {
                return m_IsFiltered;
            }
            set
            {
                if (m_IsFiltered != value)
                {
                    m_IsFiltered = value;
                    OnPropertyChanged("IsFiltered");
                }
            }
        }

        public bool IsDownloadingInfo
        {
            get
            {
                return m_IsDownloadingInfo;
            }
            set
            {
                if (m_IsDownloadingInfo != value)
                {
                    m_IsDownloadingInfo = value;
                    OnPropertyChanged("IsDownloadingInfo");
                }
            }
        }

        /// <summary>
        /// Each read rebuilds m_ValueSet.Value from the current selection. Every selected node
        /// whose Id exists in the value set's Choices is added as the value set's own node, and Ids
        /// unknown to the set are dropped. Example: selected Ids 2 and 5 against Choices holding
        /// only 2 give a value of one node, Choices[2].
        /// </summary>
        public TValueSet ValueSet
        {
            get
            {
                if(m_ValueSet != null && m_Selection != null)
                {
                    m_ValueSet.Value.Clear(false);

                    foreach (ChoiceNode node in m_Selection)
                    {
                        var sv = (TSetValue)node.Content;
                        if (m_ValueSet.Choices.ContainsKey(sv.Id))
                        {
                            m_ValueSet.Value.Add(m_ValueSet.Choices[sv.Id], true);
                        }
                    }
                }
                return m_ValueSet; 
            }
            // Assigning a value set fills the choice list from its Choices, then picks the
            // selection. A pending saved selection is used if there is one; otherwise every node
            // flagged IsDefault is wrapped in a new ChoiceTagNode. IsDownloadingInfo is true for
            // the whole run.
            set
            {
                m_ValueSet = value;

                IsDownloadingInfo = true;
                // Notifications are suppressed while nodes are added one at a time, and a single
                // NotifyChanged call follows the batch.
                m_Choices.SuppressNotification = true;
                foreach (ChoiceNode choice in m_ValueSet.Choices.Values)
                {
                    // Dispatcher.Invoke blocks until the UI thread has run the add, so this setter
                    // can run on the worker task started by LoadData while the list itself is
                    // changed only on the dispatcher thread.
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        m_Choices.Add(choice, false);
                    }), System.Windows.Threading.DispatcherPriority.Background);
                }
                m_Choices.SuppressNotification = false;
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    m_Choices.NotifyChanged();
                }), System.Windows.Threading.DispatcherPriority.Background);

                if (m_isSavedSelectionValid && m_savedSelection != null)
                {
                    // if a saved selection triggered the m_ValueSet to be assigned then we have the end of our round-trip scenario
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        this.Selection = m_savedSelection;
                    }));
                    m_isSavedSelectionValid = false;
                    m_savedSelection = null;
                }
                else
                {
                    // With nothing pending, the initial selection is made of the options marked as
                    // defaults; if no option is a default, the selection becomes empty.
                    ChoiceNodeList tags = new ChoiceNodeList();
                    foreach (ChoiceNode node in m_ValueSet.Choices.Values)
                    {
                        if (node.IsDefault)
                        {
                            tags.Add(new ChoiceTagNode(node), true);
                        }
                    }
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        this.Selection = tags;
                    }));
                }
                IsDownloadingInfo = false;
                OnPropertyChanged("ValueSet");
            }
        }

        public ChoiceNodeList Choices
        {
            get
            {
                return m_Choices;
            }
        }

        /// <summary>
        /// Keeps m_choiceIndex in step with m_Choices: new items are added by Id unless that Id is
        /// already present, and removed items drop their Id. A Reset event carries no item lists
        /// and leaves the index unchanged.
        /// </summary>
        private void m_Choices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (ChoiceNode node in e.NewItems)
                {
                    TSetValue val = node.Content as TSetValue;
                    if (!m_choiceIndex.ContainsKey(val.Id))
                    {
                        m_choiceIndex.Add(val.Id, node);
                    }
                }
            }
            if (e.OldItems != null && e.OldItems.Count > 0)
            {
                foreach (ChoiceNode p in e.OldItems)
                {
                    TSetValue val = p.Content as TSetValue;
                    if (m_choiceIndex.ContainsKey(val.Id))
                    {
                        m_choiceIndex.Remove(val.Id);
                    }
                }
            }
        }

        public ChoiceNodeList Selection
        {
            get
            {
                return m_Selection;
            }
            set
            {
                AssignSelection(value);
            }
        }

        /// <summary>
        /// Add and Remove mark the field changed only when the event actually carries items, while
        /// Reset always does. Move and Replace are ignored.
        /// </summary>
        private void m_Selection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        if (e.NewItems != null && e.NewItems.Count > 0)
                        {
                            IsChanged = true;
                            OnPropertyChanged("Selection");
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        if (e.OldItems != null && e.OldItems.Count > 0)
                        {
                            IsChanged = true;
                            OnPropertyChanged("Selection");
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    IsChanged = true;
                    OnPropertyChanged("Selection");
                    break;
            }            
        }

        /// <summary>
        /// Null clears both the selection and the value set, a ChoiceNodeList updates both, and a
        /// value of any other type is ignored.
        /// </summary>
        public override object Value
        {
            get
            {
                return Selection;
            }
            set
            {
                if (value == null)
                {
                    //  Clean out old selection collection.
                    AssignSelection(null);

                    //  update the value set
                    AssignValueSet(null);
                }
                else if (value is ChoiceNodeList)
                {
                    ChoiceNodeList nodes = value as ChoiceNodeList;

                    //  This will update m_selection with the new selected TSetValues
                    AssignSelection(nodes);

                    //  update the value set
                    AssignValueSet(nodes);
                }
            }
        }

        /// <summary>
        /// Returns at once when the incoming list has the same Ids in the same order as the current
        /// selection. Otherwise the selection is cleared and refilled with the indexed node for
        /// each incoming Id. The first Id missing from the index stops the loop and marks the whole
        /// list as pending, and so does an empty list. Example: incoming Ids 1, 7, 3 with an index
        /// holding 1 and 3 select only node 1 and hold all three for the next value-set assignment.
        /// </summary>
        private void AssignSelection(ChoiceNodeList values)
        {
            if (IsEqual(values))
                return;

            Selection.Clear(false);

            if (values != null)
            {
                if (values.Count > 0)
                {
                    foreach (ChoiceNode node in values)
                    {
                        TSetValue val = node.Content as TSetValue;
                        if (m_choiceIndex.ContainsKey(val.Id))
                        {
                            Selection.Add(m_choiceIndex[val.Id], true);
                        }
                        else
                        {
                            m_isSavedSelectionValid = true; // In this scenario we are likely waiting for a newly provisioned MMS service to provide this value
                            break;
                        }
                    }
                }
                else
                {
                    m_isSavedSelectionValid = true; // we need to wait for when the valueset is assigned because we can apply this selection at that time
                }
            }
            // The list is stored even when it was fully applied; only m_isSavedSelectionValid
            // decides whether the ValueSet setter reuses it.
            m_savedSelection = values;

            IsChanged = true;
            OnPropertyChanged("Selection");
        }

        /// <summary>
        /// Does nothing until a value set exists. Otherwise it rebuilds the set's Value from the
        /// indexed node for each incoming Id and skips Ids that are not indexed, and a null list
        /// leaves the Value empty. The early return is taken only when the very same list object is
        /// passed in.
        /// </summary>
        private void AssignValueSet(ChoiceNodeList values)
        {
            if (m_ValueSet != null)
            {
                if (m_ValueSet.Value == values)
                    return;

                m_ValueSet.Value.Clear(false);

                if (values != null)
                {
                    foreach(ChoiceNode node in values)
                    {
                        TSetValue val = node.Content as TSetValue;
                        if (m_choiceIndex.ContainsKey(val.Id) && m_ValueSet != null)
                        {
                            m_ValueSet.Value.Add(m_choiceIndex[val.Id], true);
                        }
                    }
                }
                IsChanged = true;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// A new SimpleCommand is built on every read, and it forwards its parameter to
        /// OnSelectionChanged.
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                return new SimpleCommand(e =>
                {
                    this.OnSelectionChanged(e);
                });
            }
        }

        /// <summary>
        /// Only a ChoiceTagNodeList replaces the selection, and any other parameter is ignored.
        /// Unlike AssignSelection, the nodes are not resolved through m_choiceIndex and nothing is
        /// marked pending, so change tracking comes only from the selection list's own events.
        /// </summary>
        public void OnSelectionChanged(object re)
        {
            if(re is ChoiceTagNodeList)
            {
                ChoiceTagNodeList list = re as ChoiceTagNodeList;
                m_Selection.Clear(false);
                m_Selection.Add(list);
            }
        }

        /// <summary>
        /// Resets the error state on every call, then applies the one rule this type has: a
        /// required field needs a non-empty selection.
        /// </summary>
        public override void CheckValidity()
        {
            IsInvalid = false;
            InvalidEntryError = "";

            if (this.IsRequired)
            {
                EnsureEntry();
                if (IsInvalid)
                    return;
            }
        }

        public override bool CanHandle(object data)
        {
            if (data is TChoiceRWField ||
                 data is TChoiceField)
                return true;

            return false;
        }

        /// <summary>
        /// Prompt and name both come from DisplayName. A read-write field sets its required flag
        /// and multi-choice mode first, then builds the value set on a thread-pool task, while a
        /// read-only field is parsed on the caller's thread. Because the method is async void, the
        /// caller regains control at the await, before the read-write choices are loaded.
        /// </summary>
        public override async void LoadData(object data)
        {
            if (data is TChoiceField)
            {
                TChoiceField mdata = data as TChoiceField;
                m_Prompt = mdata.DisplayName;
                m_Name = mdata.DisplayName;

                if (mdata is TChoiceRWField)
                {
                    TChoiceRWField rwData = mdata as TChoiceRWField;

                    if (rwData.Constraints != null)
                    {
                        this.IsRequired = rwData.Constraints.IsRequired;
                    }
                    this.IsMultiChoice = rwData.IsMultiChoice;

                    await Task.Run(() => Parse(rwData));
                }
                else
                {
                    Parse(mdata);
                }
            }
        }

        /// <summary>
        /// Only read-write fields are written: the current selection list becomes the field's value
        /// and is committed, and other inputs are ignored.
        /// </summary>
        public override void SaveData(object data)
        {
            if (data is TChoiceRWField)
            {
                (data as TChoiceRWField).Value = m_Selection;
                (data as TChoiceRWField).Commit();
            }
        }

        /// <summary>
        /// Splits the display text on semicolons and gives each trimmed piece a node whose
        /// TSetValue Id is its position. Per-option tagging flags are used only when the field's
        /// value list has exactly as many entries as there are pieces; otherwise every option is
        /// enabled. Example: "Red; Green;Blue" with two value entries gives Ids 0, 1 and 2, named
        /// Red, Green and Blue, all enabled.
        /// </summary>
        private void Parse(TChoiceField mdata)
        {
            string[] choices = mdata.DisplayValue.Split(new char[] { ';' });

            // An empty value set is created, so AssignValueSet works against it instead of
            // returning early.
            m_ValueSet = new TValueSet();

            bool isEnabledFlagSet = (mdata.Value != null && mdata.Value.Values != null && mdata.Value.Values.Count == choices.Length);

            int i = 0;
            foreach (string choice in choices)
            {
                this.Choices.Add(new ChoiceNode(choice.Trim(), isEnabledFlagSet ? mdata.Value.Values[i].IsEnabledForTagging : true, new TSetValue() { Id = i, Value = choice.Trim() }), true);
                i++;
            }
        }

        /// <summary>
        /// Goes through the ValueSet setter, so the choices, the default selection and any pending
        /// saved selection are all applied there.
        /// </summary>
        private void Parse(TChoiceRWField trwField)
        {
            this.ValueSet = trwField.ChoiceValueSet;
        }
        #endregion

        #region IMDR11n_TypeVM Members

        /// <summary>
        /// The control is created on the first read and reused afterwards.
        /// </summary>
        public override UserControl PreferredUI
        {
            get
            {
                if (m_preferredUI == null)
                {
                    m_preferredUI = new MDChoice();
                }
                return m_preferredUI;
            }
        }

        /// <summary>
        /// Reads the selection through Value and marks the field invalid with the shared
        /// required-field message when the selection holds no nodes.
        /// </summary>
        public void EnsureEntry()
        {
            ChoiceNodeList nodes = Value as ChoiceNodeList;
            if (nodes.Count == 0)
            {
                IsInvalid = true;
                InvalidEntryError = Galsarel.General.Resources.Strings.Constraint_Required;
            }
        }

        /// <summary>
        /// Compares by TSetValue Id, position by position, so the same options in a different order
        /// count as different, and a null list is never equal. Example: a current selection of Ids
        /// 2 and 4 equals an incoming 2, 4 but not 4, 2.
        /// </summary>
        private bool IsEqual(ChoiceNodeList list)
        {
            if (list != null)
            {
                ChoiceNodeList origin = m_Selection;

                if(origin.Count != list.Count)
                    return false;

                for (int i = 0; i < origin.Count; i++)
                {
                    TSetValue originCNode = origin.Values[i].Content as TSetValue;
                    TSetValue comparedCNode = list.Values[i].Content as TSetValue;

                    if (originCNode.Id != comparedCNode.Id)
                        return false;
                }

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Another choice view model matches when its Value has the same Ids in the same order as
        /// this selection; any other type never matches.
        /// </summary>
        public override bool IsEqual(IMetadataType obj)
        {
            if (obj is MDChoiceVM)
                return IsEqual(obj.Value as ChoiceNodeList);
            else
                return false;
        }
        #endregion
    }
}
