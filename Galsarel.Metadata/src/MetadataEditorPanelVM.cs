namespace Galsarel.Metadata
{
    using Galsarel.General;
    using Galsarel.General.Configuration;
    using Galsarel.General.Controls;
    using Galsarel.General.Interfaces;
    using Galsarel.General.Resources;
    using Galsarel.Hermes;
    using Galsarel.Metadata.Interfaces;
    using Galsarel.Metadata.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Panel VM to wrap up content items for displaying in the metadata
    /// editor.
    /// </summary>
    public class MetadataEditorPanelVM : IMetadataEditorPanelVM, INotifyPropertyChanged
    {
        /// <summary>
        /// Get/set a value indicating whether the panel is in "Multi" select
        /// mode, i.e., the user clicked something other than the settings 
        /// gear on multiple (more than one) rows of the metadata editor 
        /// results list.
        /// </summary>
        private bool m_ShowMulti;
        /// <summary>
        /// Get a value indicating whether the panel has errors.
        /// </summary>
        private bool m_HasErrors;
        /// <summary>
        /// Get or set a value indicating whether the panel is editable.
        /// </summary>
        private bool m_IsEditable;
        /// <summary>
        /// Get or set a value indicating whether the panel is editing a new object.
        /// </summary>
        private bool m_IsNewObject;
        /// <summary>
        /// Get or set a value indicating whether the content editors are 
        /// sorted by required fields only.
        /// </summary>
        private bool m_ShowRequiredOnly;
        /// <summary>
        /// Get a value indicating whether the panel is valid.
        /// </summary>
        private bool m_IsValid;
        /// <summary>
        /// Get a string describing errors in the panel.
        /// </summary>
        private string m_HasErrorsText;
        /// <summary>
        /// Get or set the currently selected user control.
        /// </summary>
        private int m_SelectedIndex;
        /// <summary>
        /// MDECs for editing multiple metadata items together.
        /// </summary>
        UserControl m_multiEditContent;
        /// <summary>
        /// VM for the MutliEdit editor panel.
        /// </summary>
        IMetadataEditorContentVM m_multiEditContentVM;
        /// <summary>
        /// The observable collection of content CMVMs.
        /// </summary>
        private ObservableCollection<IMetadataEditorContentVM> m_items = new ObservableCollection<IMetadataEditorContentVM>();
        /// <summary>
        /// The observable collection of user control panels.
        /// </summary>
        private ObservableCollection<UserControl> m_panels = new ObservableCollection<UserControl>();
        /// <summary>
        /// Contains the IMetadataEditorContentVM items from this MetadataEditorPanelVM.Items when items are 
        /// selected in the Metadata Editor dialog results list.  Lets us know which items the user is
        /// currently editing metadata for.
        /// </summary>
        List<IMetadataEditorContentVM> m_lastSelection = new List<IMetadataEditorContentVM>();
        /// <summary>
        /// Set while the panel is changed without user action, so content type
        /// changes raised meanwhile are ignored.
        /// </summary>
        bool m_nonUserPanelChange = false;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MetadataEditorPanelVM class.
        /// </summary>
        public MetadataEditorPanelVM()
        {
            this.IsEditable = false;
            this.IsNewObject = false;
        }

        /// <summary>
        /// Initializes a new instance of the MetadataEditorPanelVM class
        /// from the given IEnumerable.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="isNewObject">Flags whether the object is a new object.</param>
        public MetadataEditorPanelVM(IEnumerable<IContentItem> items, bool isNewObject = false)
            : this()
        {
            this.IsNewObject = isNewObject;

            // Items is still empty here. Each AddItem appends one content VM to Items and its
            // panel to Panels, so both collections start in the same order.
            this.Items.Clear();
            this.AddItems(items);
        }

        /// <summary>
        /// Initializes a new instance of the MetadataEditorPanelVM class.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="isNewObject">Flags whether the object is a new object.</param>
        public MetadataEditorPanelVM(IContentItem item, bool isNewObject = false)
            : this()
        {
            this.IsNewObject = isNewObject;
            this.Items.Clear();
            this.AddItem(item);
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Get a reference to the ObservableCollection of CMVMs.
        /// </summary>
        public ObservableCollection<IMetadataEditorContentVM> Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// Get a reference to the ObservableCollection of user controls.
        /// </summary>
        public ObservableCollection<UserControl> Panels
        {
            get { return m_panels; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the panel is in "Multi" select
        /// mode, i.e., the user clicked an item metadata change button (match 
        /// metadata, edit metadata) on multiple (more than one) rows of the metadata 
        /// editor results list.
        /// </summary>
        public bool ShowMulti
        {
            get
            {
                return m_ShowMulti;
            }
            set
            {
                if (this.m_ShowMulti != value)
                {
                    this.m_ShowMulti = value;
                    OnPropertyChanged("ShowMulti");
                }
            }
        }

        /// <summary>
        /// Get or set a value indicating whether the panel is editable.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return this.m_IsEditable;
            }
            set
            {
                if (this.m_IsEditable != value)
                {
                    this.m_IsEditable = value;
                    OnPropertyChanged("IsEditable");
                }
            }
        }

        /// <summary>
        /// Get/set a value indicating whether the panel is editing a new object or not.
        /// </summary>
        public bool IsNewObject
        {
            get
            {
                return this.m_IsNewObject;
            }
            set
            {
                if (this.m_IsNewObject != value)
                {
                    this.m_IsNewObject = value;
                    this.OnPropertyChanged("IsNewObject");
                }
            }
        }

        /// <summary>
        /// Get or set the currently selected user control.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.m_SelectedIndex;
            }
            set
            {
                if (this.m_SelectedIndex != value)
                {
                    this.m_SelectedIndex = value;
                    OnPropertyChanged("SelectedIndex");
                }
            }
        }

        /// <summary>
        /// Get a value indicating whether the panel has errors.
        /// </summary>
        public bool HasErrors 
        {
            get
            {
                return this.m_HasErrors;
            }
            set
            {
                if (this.m_HasErrors != value)
                {
                    this.m_HasErrors = value;
                    OnPropertyChanged("HasErrors");

				}
			}
        }

        /// <summary>
        /// Gets or sets a string describing the errors in the panel.
        /// </summary>
        public string HasErrorsText
        {
            get
            {
                return m_HasErrorsText;
            }
            set
            {
                if (this.m_HasErrorsText != value)
                {
                    this.m_HasErrorsText = value;
                    this.OnPropertyChanged("HasErrorsText");
                }
            }
        }

        /// <summary>
        /// Get a value indicating whether the panel is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return this.m_IsValid;
            }
            set
            {
                if (this.m_IsValid != value)
                {
                    this.m_IsValid = value;
                    this.OnPropertyChanged("IsValid");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user is able to save the panel
        /// contents.
        /// </summary>
        public bool CanSave
        {
            get
            {
                return this.IsEditable;
            }
        }

        /// <summary>
        /// Get or set a value indicating whether the content editors are 
        /// sorted by required fields only.
        /// </summary>
        public bool ShowRequiredOnly
        {
            get
            {
                return this.m_ShowRequiredOnly;

            }
            set
            {
                try
                {
                    foreach (IMetadataEditorContentVM itemVM in this.Items)
                    {
                        (itemVM as Galsarel.Metadata.ContentVM.MetadataEditorContentVM).ShowRequiredOnly = value;
                    }
                    this.m_ShowRequiredOnly = value;
                }
                catch (Exception ex)
                {
                    Galsarel.Diagnostics.Client.LoggingManager.Instance.Error("Something went wrong when filtering metadata fields: {0}",ex);

                }

            }
        }

        /// <summary>
        /// Occurs when the user clicks OK in the metadata editor.
        /// </summary>
        public event EventHandler OkClicked;
        /// <summary>
        /// Occurs when the user clicks Cancel in the metadata editor.
        /// </summary>
        public event EventHandler CancelClicked;
        /// <summary>
        /// Occurs when the panel to show changes.
        /// </summary>
        public event EventHandler<int> ChangePanel;
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a CMVM - MetadataEditorContentVM - to the panel for
        /// editing the metadata of the given item.
        /// </summary>
        /// <param name="item">The item whose metadata will be edited
        /// by the new control.</param>
        public void AddItem(IContentItem item)
        {
            // Picks the content type remembered for this item's path and extension. If none is
            // remembered, or no offered type has that name, the first offered type becomes both
            // current and default. Items with no offered types are left without a type set here.
            LocalLogger.Instance.Debug("Adding panel for {0}", item.Name);

            Galsarel.Metadata.ContentVM.MetadataEditorContentVM mecvm = CreatePanel(item);

            if (mecvm.ContentTypes.Count > 0)
            {
                // Extension keeps the dot and is empty when the name has none, e.g. "report.docx"
                // gives ".docx". It must take the same form that SaveAll stores.
                FileInfo fi = new FileInfo(item.Name);
                string defaultTypeName = null;
                defaultTypeName = ContentTypeMap.Find(item.Path, fi.Extension);
                if (defaultTypeName != null)
                {
                    // There is no break, so if several offered types share the name, the last one
                    // wins.
                    foreach (TContentType contentType in mecvm.ContentTypes.Values)
                    {
                        if (contentType.Name == defaultTypeName)
                        {
                            mecvm.CurrentType = contentType;
                            mecvm.DefaultType = defaultTypeName;
                        }
                    }
                }

                if (mecvm.CurrentType == null || mecvm.DefaultType == null)
                {
                    mecvm.CurrentType = mecvm.ContentTypes.Values.First();
                    mecvm.DefaultType = mecvm.CurrentType.Name;
                }
            }

            // Every add resets the selection to the first panel and switches multi mode on, even
            // when only one item is added.
            this.SelectedIndex = 0;
            this.ShowMulti = true;
        }

        /// <summary>
        /// Adds a CMVM - MetadataEditorContentVM - to the panel for
        /// each item in the given ICollection.
        /// </summary>
        /// <param name="items">The items whose metadata will be edited
        /// by the new control.</param>
        public void AddItems(IEnumerable<IContentItem> items)
        {
            foreach (IContentItem item in items)
            {
                this.AddItem(item);
            }
        }
       
        /// <summary>
        /// Checks the panel validity and sets the panel state accordingly.
        /// </summary>
        public void CheckValidity()
        {
            bool hasErrors = false;
            // The generic message is set first so it is correct when only field validation fails.
            // The duplicate check below may replace it.
            HasErrorsText = Galsarel.General.Resources.Strings.Metadata_HasErrors;

            // Group edit values must reach the selected items before those items are validated.
            ProcessMultiEdits();

            // Check MDEC validities as being driven by MDFs
            foreach (IMetadataEditorContentVM itemVM in this.Items)
            {
                // Every item is validated, even after one has reported errors, so all items
                // refresh their field state.
                var itemVM_hasErrors = !itemVM.Validate();
                hasErrors |= itemVM_hasErrors;
            }
            // The duplicate file name check runs only when every item passed field validation.
            if (!hasErrors)
            {
                // Maps each trimmed file name to "S" when seen once and "M" when seen again. E.g.
                // "a.pdf", " a.pdf " and "b.pdf" give a.pdf as M and b.pdf as S, which is an
                // error. Keys compare case-sensitively.
                var challengeValues = new Hashtable();
                foreach (IMetadataEditorContentVM cv in this.Items)
                {
                    // Items without the file name field are left out of the check.
                    IMetadataType challengeValue = cv.FindField(HermesManager.Instance.CurrentMetadataChallengeFieldNameForFilename);
                    if (challengeValue != null)
                    {
                        string fileName = challengeValue.Value.ToString().Trim();
                        if (challengeValues.ContainsKey(fileName))
                        {
                            challengeValues[fileName] = "M";
                        }
                        else
                        {
                            challengeValues.Add(fileName, "S");
                        }

                    }
                }
                if (challengeValues.ContainsValue("M"))
                {
                    hasErrors = true;
                    this.HasErrorsText = Galsarel.General.Resources.Strings.Label_DuplicateFilenamesInUpload;
                }
            }

            this.HasErrors = hasErrors;
        }

        /// <summary>
        /// Saves all metadata in the metadata editor to the backend rep.
        /// </summary>
        public void SaveAll()
        {
            // Pending group edits are pushed first. HasErrors is whatever the last CheckValidity
            // left; it is not recomputed here.
            ProcessMultiEdits();
            if (!this.HasErrors)
            {
                foreach (IMetadataEditorContentVM itemVM in this.Items)
                {
                    FileInfo fi = new FileInfo(itemVM.ContentItem.Name);
                    // Remembers the chosen type for this path and extension so AddItem offers it
                    // as the default next time. Null is stored when no type is set.
                    ContentTypeMap.Add(itemVM.ContentItem.Path, fi.Extension, itemVM.CurrentType != null ? itemVM.CurrentType.Name : null);
                    itemVM.SaveValues();
                }
            }           
        }

        /// <summary>
        /// Sanitizes and saves the values of all items.
        /// </summary>
        public void TrimAndSaveAll()
        {
            // Unlike SaveAll, every item is saved whatever Validate returns, and no content type
            // is remembered.
            foreach (IMetadataEditorContentVM itemVM in this.Items)
            {
                itemVM.ShouldSanitizeValues = true;
                itemVM.Validate();
                itemVM.SaveValues();
            }
        }
        /// <summary>
        /// Resets all items in the metadata panel.
        /// </summary>
        public void ResetAll()
        {
            foreach (IMetadataEditorContentVM itemVM in this.Items)
            {
                itemVM.ResetValues();
            }

            RefreshPanel();
        }

        /// <summary>
        /// Resets the current item.
        /// </summary>
        public void ResetCurrentItem() 
        {
            // Only the items of the last selection are reset, not every item.
            foreach (IMetadataEditorContentVM itemVM in this.m_lastSelection)
            {
                itemVM.ResetValues();
            }

            RefreshPanel();
        }

        /// <summary>
        /// Rebuilds the group edit panel from the last selection. For a single selection,
        /// SelectedIndex moves back to that item so the reset values show.
        /// </summary>
        private void RefreshPanel()
        {
            //groupedit
            SetupMultiEdit(this.m_lastSelection);

            if (this.m_lastSelection.Count == 1)
            {
                SetSelectedPanel(this.m_lastSelection[0]);
            }
        }
        
        /// <summary>
        /// Validates all metadata fields in the metadata editor. 
        /// Returns true if they are all valid. Invalid fields are 
        /// highlighted.
        /// </summary>
        public bool Validate()
        {
            // check data validity for all fields in the metadata editor
            bool result = true;
            // && stops calling Validate once an item fails, so later items are not validated on
            // this pass.
            foreach (IMetadataEditorContentVM itemVM in this.Items)
            {
                result = result && itemVM.Validate();
            }

            this.IsValid = result;

            return result;

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Creates a new panel for editing metadata for the given item.
        /// </summary>
        /// <param name="item">The item whose metadata will be edited
        /// by the new control.</param>
        /// <returns>A reference to the new control, which
        /// is also added to the internal collection of user controls.</returns>
        private Galsarel.Metadata.ContentVM.MetadataEditorContentVM CreatePanel(IContentItem item)
        {
            //Using the extra parameter iscalled for creating group edit panels
            Galsarel.Metadata.ContentVM.MetadataEditorContentVM itemVM = new Galsarel.Metadata.ContentVM.MetadataEditorContentVM(item, null);
            MetadataEditorContent mec = new MetadataEditorContent();

            mec.DataContext = itemVM;

            // Items and Panels are appended together, so one index refers to an item and its panel
            // until a group edit panel is inserted at Panels[0].
            this.Items.Add(itemVM);
            this.Panels.Add(mec);

            // Copied before LoadValues so the flag is already in place while values load.
            itemVM.IsNewObject = this.IsNewObject;
            itemVM.LoadValues();

            return itemVM;
        }

        /// <summary>
        /// Builds a separate VM over the first selected item's content and type list. Its field
        /// edits reach the selection only through ProcessMultiEdits, and its type only through
        /// ApplyContentTypeToAll.
        /// </summary>
        private UserControl CreateMultiEditPanel(IMetadataEditorContentVM contentVM, string name)
        {
            Galsarel.Metadata.ContentVM.MetadataEditorContentVM itemVM = new Galsarel.Metadata.ContentVM.MetadataEditorContentVM(contentVM.ContentItem, contentVM.ContentTypes);
            itemVM.CurrentType = contentVM.CurrentType;
            //groupedit
            itemVM.ApplyContentTypeToAll += new EventHandler(itemVM_ApplyContentTypeToAll);
            itemVM.ContentTypeChanged += new EventHandler(itemVM_ContentTypeChanged);
            MetadataEditorContent mec = new MetadataEditorContent();
            itemVM.IsNewObject = true;
            mec.DataContext = itemVM;

            // The group panel always goes first in Panels.
            this.Panels.Insert(0, mec);
            // Set around ChangePanel so ContentTypeChanged events fired while switching to the new
            // panel do not recompute the mixed type state.
            m_nonUserPanelChange = true;
            if (ChangePanel != null)
            {
                ChangePanel(this, 0);
            }
            m_nonUserPanelChange = false;
            return mec;
        }

        public void ProcessSelectionChange(IList selectedItems, IMetadataEditorContentVM showingItem)
        {
            // Must run before SetupMultiEdit. It applies group edits to the old selection, which
            // SetupMultiEdit then replaces.
            ProcessMultiEdits();

            SetupMultiEdit(selectedItems);

            // Only a single selection moves SelectedIndex. For several items, the group panel was
            // already brought up through ChangePanel.
            if (selectedItems.Count == 1)
            {
                SetSelectedPanel(showingItem);
            }
        }

        public void ProcessMultiEdits()
        {
            //take care of validation -
            foreach (IMetadataEditorContentVM itemVM in this.m_lastSelection)
            {
                // store data that the user has input
                itemVM.Validate();
            }
            if (m_multiEditContentVM != null)
            {
                m_multiEditContentVM.Validate();
            }
            //process multiedits to selected items
            if (m_lastSelection.Count > 1)
            {

                // Group values are copied only when every selected item has the same type; with
                // mixed types the group fields are not applied.
                if (CheckAllSameType(m_lastSelection))
                {
                    // m_multiEditContentVM exists here because SetupMultiEdit creates it whenever
                    // more than one item is selected.
                    foreach (UserControl field in m_multiEditContentVM.Fields)
                    {
                        MDTypeBase mdField = field.DataContext as MDTypeBase;
                        //check to see if the field was changed 
                        if (mdField.IsChanged)//ignores the null entries
                        {
                           
                            SetAllSameValue(m_lastSelection, mdField.Name, mdField.Value);
                        }
                    }
                   
                }
            }
        }
       
        /// <summary>
        /// A null list keeps the last selection and only rebuilds the group panel.
        /// </summary>
        public void SetupMultiEdit(IList selectedItems = null)
        {
            //update memo array if necessary
            if (selectedItems != null)
            {
                // The items are copied out before clearing because the caller may pass
                // m_lastSelection itself, as RefreshPanel does.
                List<IMetadataEditorContentVM> contentVMs = new List<IMetadataEditorContentVM>();
                foreach (Object o in selectedItems)
                {
                    contentVMs.Add(o as IMetadataEditorContentVM);
                }

                this.m_lastSelection.Clear();
                foreach (IMetadataEditorContentVM i in contentVMs)
                {
                    this.m_lastSelection.Add(i);
                }
            }

            //tear down old panel if one exists
            if (m_multiEditContent != null)
            {
                // The old panel is removed first so Panels never holds more than one group panel.
                this.Panels.Remove(m_multiEditContent);
                m_multiEditContent = null;
            }

            if (m_lastSelection.Count > 1)
            {
                bool allSameType = CheckAllSameType(m_lastSelection);
                m_multiEditContent = CreateMultiEditPanel(m_lastSelection[0], "Multiple Items");
                m_multiEditContentVM = m_multiEditContent.DataContext as Galsarel.Metadata.ContentVM.MetadataEditorContentVM;
                // Mixed types put the panel into the mixed warning state. Field prefill below
                // happens only when all items share one type.
                m_multiEditContentVM.InMixedMulti = !allSameType;
                m_multiEditContentVM.InMultiSelect = true;

                m_multiEditContentVM.InMultiEditText = String.Format(Strings.Metadata_MultiEditMode, m_lastSelection.Count);
                m_multiEditContentVM.MixedMultiWarningText = Strings.Metadata_MixedContentTypeWarning;
                if (allSameType)
                {
                    // Looked up by name so the group VM uses the instance from its own type table.
                    if (m_multiEditContentVM.ContentTypes.ContainsKey(m_lastSelection[0].CurrentType.Name))
                    {
                        m_multiEditContentVM.CurrentType = m_multiEditContentVM.ContentTypes[m_lastSelection[0].CurrentType.Name];
                    }
                    ValidateAllFieldsSameValue(m_multiEditContentVM);
                }
            }
        }

        /// <summary>
        /// Fills the group panel. Shared values are shown and differing ones are cleared. The file
        /// name field is disabled with a placeholder, because every item needs its own name.
        /// </summary>
        private void ValidateAllFieldsSameValue(IMetadataEditorContentVM multiEditContentVM)
        {
            if (multiEditContentVM == null)
            {
                return;
            }

            foreach (UserControl field in m_multiEditContentVM.Fields)
            {
                MDTypeBase mdField = field.DataContext as MDTypeBase;
                bool isSameValue = CheckAllSameValue(this.m_lastSelection, mdField.Name);
                if (mdField.Name == HermesManager.Instance.CurrentMetadataChallengeFieldNameForFilename)
                {
                    mdField.IsEnabled = false;
                    mdField.ClearValue();
                    mdField.IsInvalid = false;
                    mdField.Value = Strings.Label_GroupEditFilenamePlaceholder;
                }
                else if (isSameValue)
                {
                    mdField.IsInvalid = false;
                    IMetadataType f = this.m_lastSelection[0].FindField(mdField.Name);
                    if (f != null)
                    {
                        mdField.Value = f.Value;
                    }
                }
                else
                {
                    mdField.ClearValue();
                    // Differing values are flagged only on enabled fields.
                    mdField.IsInvalid = (mdField.IsEnabled == true) ? true : false;
                }
                mdField.InvalidEntryError = Strings.Metadata_HasMultiValues;
                // Cleared so the prefilled values are not taken as user edits and pushed back by
                // ProcessMultiEdits.
                mdField.IsChanged = false;
            }
        }
        #endregion


        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Matches by reference within Items. When the item is not found, SelectedIndex is left
        /// unchanged.
        /// </summary>
        private void SetSelectedPanel(IMetadataEditorContentVM showingItem)
        {
            for (int i = 0; i < this.Items.Count; ++i)
            {
                if (this.Items[i] == showingItem)
                {
                    this.SelectedIndex = i;
                    break;
                }
            }

        }

        /// <summary>
        /// Compares CurrentType names, and an empty list counts as all the same. With
        /// includeMultiEdit the group panel's type must match too, so m_multiEditContentVM must
        /// exist.
        /// </summary>
        private bool CheckAllSameType(List<IMetadataEditorContentVM> lst, bool includeMultiEdit = false)
        {
            string commonType = "";
            foreach (IMetadataEditorContentVM item in lst)
            {
                if (item.CurrentType == null)
                    return false;
                if (commonType == "")
                {
                    commonType = item.CurrentType.Name;
                }
                else
                {
                    if (commonType != item.CurrentType.Name)
                        return false;
                }
            }
            if (includeMultiEdit == true && (m_multiEditContentVM.CurrentType == null || commonType != m_multiEditContentVM.CurrentType.Name))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Items without the field are ignored, so zero or one item holding it counts as the same
        /// value. Equality is decided by the first found field's IsEqual.
        /// </summary>
        private bool CheckAllSameValue(List<IMetadataEditorContentVM> lst, string fieldName)
        {
            IMetadataType firstField = null;
            IMetadataType field = null;
            foreach (IMetadataEditorContentVM item in lst)
            {
                field = item.FindField(fieldName);
                if (field != null)
                {
                    if (firstField == null)
                    {
                        firstField = field;
                    }
                    else
                    {
                        if (firstField.IsEqual(field) == false)
                            return false;
                    }
                }
            }
            return true;
        }

        //go through and set all their type fields to the same
        //specify a field and we will lookup the type and just set it to value
        private void SetAllSameValue(List<IMetadataEditorContentVM> lst, string fieldName, object value)
        {
            // Items lacking the field are skipped.
            foreach (IMetadataEditorContentVM item in lst)
            {
                IMetadataType field = item.FindField(fieldName);
                if (field != null)
                {
                    // For choice lists, the group selection is combined with the nodes the user
                    // changed on this item, so per-item choices are kept.
                    if (field.Value != null && field.Value.GetType() == typeof(ChoiceNodeList))
                    {
                        ChoiceNodeList newList = new ChoiceNodeList();
                        newList.Add(value as ChoiceNodeList);
                        ChoiceNodeList userList = GetUserChanged(field.Value as ChoiceNodeList);
                        if (userList != null && userList.Count > 0)
                        {
                            foreach (ChoiceNode n in userList)
                            {
                                newList.Add(n, true);
                            }
                        }
                        field.Value = newList;
                    }
                    else if (field.Value == null || field.Value.GetType() == value.GetType()
                        || ((field.Value.GetType() == typeof(double) && value.GetType() == typeof(string))))
                    {
                        field.Value = value;
                    }
                    else
                    {
                        Galsarel.Diagnostics.Client.LoggingManager.Instance.Warn("Type mismatch trying to save a field value in a Group Edit session. Field = \"{0}\" Attempted value type = \"{1}\"", fieldName, value.GetType().ToString());
                    }
                } 
            }
        }

        //if the value is a choicenode - get all of the user changed values to combine between the items being edited
        //so we can display them propery after edit
        private ChoiceNodeList GetUserChanged(ChoiceNodeList selection)
        {
            // Returns null rather than an empty list when nothing was changed. Each collected
            // node's IsChangedByUser is cleared, so it is collected only once.
            ChoiceNodeList newList = new ChoiceNodeList();
            if (selection != null && selection.Count > 0)
            {
                foreach (ChoiceNode n in selection)
                {
                    if (n.IsChangedByUser)
                    {
                        newList.Add(n, true);
                        n.IsChangedByUser = false;
                    }
                }
            }
            if (newList.Count <= 0)
                newList = null;
            return newList;
        }

        /// <summary>
        /// Each selected item gets the type of the same name from its own type table. Then the
        /// mixed warning is cleared and the fields are refilled for the new type.
        /// </summary>
        private void itemVM_ApplyContentTypeToAll(object sender, EventArgs e)
        {
            if (this.m_lastSelection.Count > 1 && m_multiEditContentVM.CurrentType != null
                && this.m_lastSelection.All(i => i.ContentTypes.ContainsKey(m_multiEditContentVM.CurrentType.Name)))
            {
                foreach (IMetadataEditorContentVM itemVM in this.m_lastSelection)
                {
                    itemVM.CurrentType = itemVM.ContentTypes[m_multiEditContentVM.CurrentType.Name];

                }

                m_multiEditContentVM.InMixedMulti = false;
                //new type could let us be valid?
                ValidateAllFieldsSameValue(m_multiEditContentVM);
            }
        }

        private void itemVM_ContentTypeChanged(object sender, EventArgs e)
        {
            // Ignored while the panel itself is switching panels. Otherwise the mixed state is
            // recomputed, including the group panel's own type.
            if (m_multiEditContentVM != null && !m_nonUserPanelChange)
            {
                m_multiEditContentVM.InMixedMulti = !CheckAllSameType(m_lastSelection, true);
            }
        }
    }
}
