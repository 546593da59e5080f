/*
 * Edits a local setting picked from a fixed option list. The constructor takes that setting's list
 * from EditableLocalSettings.choices as ValueSet, LoadData marks the stored values as selected in
 * it, and SetDefault records the first selected option. ValueAsString joins the selected values
 * with "; ". ValueSet is the same object held in the static table, so selection made here is seen
 * by every LSChoiceVM built for that setting.
 */
using System;
using Galsarel.General.Configuration;
using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration.TypeVM
{
    public class LSChoiceVM : LSTypeBaseVM
    {

        public LSChoiceVM(DSLocalSettings.LocalSettingRow row)
        {
            m_Prompt = EditableLocalSettings.settings[row.Name].FriendlyName;
            m_IsEnabled = !row.IsFromCEC;
            // The row name must be a key in choices, or the dictionary throws
            // KeyNotFoundException.
            this.ValueSet = EditableLocalSettings.choices[row.Name];
            LoadData(row);
            // ValueSet must be assigned before LoadData, because the Value setter writes selection
            // into ValueSet.
            this.SetDefault(this.ValueSet);
        }

        /// <summary>
        /// Takes the first selected node in list order. Assigning Value then re-runs matching,
        /// which leaves only nodes with that node's Value selected; if nothing is selected, nothing
        /// changes.
        /// </summary>
        private void SetDefault(ChoiceNodeList nodes)
        {
            ChoiceNodeList clist = new ChoiceNodeList();
            foreach (ChoiceNode node in nodes)
            {
                if (node.IsSelected)
                {
                    this.SelectedNode = node;
                    clist.Add(node);
                    this.Value = clist;
                    break;
                }
            }
        }
        private ChoiceNodeList _valueSet = new ChoiceNodeList();
        private Guid m_id = Guid.NewGuid();


        #region overrides
        public override Guid ID
        {
            get
            {
                return this.m_id;
            }
        }

        public bool IsMultiChoice
        {
            get { return this.m_IsMultiChoice; }
            set
            {
                if (this.m_IsMultiChoice != value)
                {
                    this.m_IsMultiChoice = value;
                }
            }
        }
        private bool m_IsMultiChoice;

        public ChoiceNodeList ValueSet
        {
            get { return this._valueSet; }
            set
            {
                if (this._valueSet != value)
                {
                    this._valueSet = value;
                }
            }
        }
        private ChoiceNode _selectedNode;
        public ChoiceNode SelectedNode
        {
            get { return _selectedNode; }
            set { _selectedNode = value; }
        }


        /// <summary>
        /// Reads return a new list of the nodes currently selected in ValueSet.
        /// </summary>
        public override object Value
        {
            get
            {
                if (this.ValueSet != null)
                {
                    if (this.IsMultiChoice == false)
                    {
                        return this.ValueSet.Selected;
                    }
                    else
                    {
                        return this.ValueSet.Selected;
                    }
                }
                return null;
            }

            set
            {
                // Values that are not a ChoiceNodeList, including null, are ignored.
                if (value is ChoiceNodeList)
                {
                    if (this.IsMultiChoice == false)
                    {
                        this.ValueSet.Selected = value as ChoiceNodeList;
                    }
                    else
                    {
                        this.ValueSet.Selected = value as ChoiceNodeList;
                    }
                }
            }
        }

        /// <summary>
        /// With 600 and 900 selected this returns "600; 900"; with nothing selected it returns "".
        /// </summary>
        public override string ValueAsString()
        {
            string val = "";
            foreach (ChoiceNode node in ValueSet)
            {
                if (val == "")
                {
                    if (node.IsSelected)
                    {
                        val += node.Value;
                    }
                }
                else
                {
                    if (node.IsSelected)
                        val += "; " + node.Value;
                }
            }

            return val;
        }

        /// <summary>
        /// The nodes built here only carry values to match. Assigning them to Value selects the
        /// ValueSet options with equal values, so a stored "600" selects the 10-minute option. A
        /// stored value with no match, or a null row value, leaves every option deselected.
        /// </summary>
        public override void LoadData(DSLocalSettings.LocalSettingRow row)
        {
            ChoiceNodeList vs = new ChoiceNodeList();

            // if there were multiple values they would have been concatenated with "; "
            string raw = row.Value;
            if (raw != null)
            {
                // Split on "; " so a stored "600" yields one node with Value "600".
                string[] vals = raw.Split(new string[] { "; " }, StringSplitOptions.None);

                foreach (string choice in vals)
                {
                    ChoiceNode node = new ChoiceNode("", "", choice);
                    vs.Add(node);
                    if (node.IsSelected)
                    {
                        this.SelectedNode = node;
                    }
                }
            }

            this.Value = vs;
        }

        private UserControl _preferredUI;
        /// <summary>
        /// The control is created on first read and then reused.
        /// </summary>
        public override UserControl PreferredUI
        {
            get
            {
                if (this._preferredUI == null)
                {
                    _preferredUI = new LSChoice();
                }
                return _preferredUI;
            }
        }
        #endregion
    }
}
