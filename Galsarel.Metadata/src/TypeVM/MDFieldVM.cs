/*
 * A fallback view model that accepts any field type and shows it with the MDField control. Only a
 * TUnknownField supplies its display name as prompt and name on load, and only a TUnknownField
 * gets the value back through its Parse method.
 */
using Galsarel.General.Controls;
using Galsarel.Hermes;
using Galsarel.Metadata.UI.TypeUI;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace Galsarel.Metadata.TypeVM
{
    public class MDFieldVM : MDTypeBase
    {
        #region Member Variables
        private UserControl _preferredUI;
        private System.Guid m_id = System.Guid.NewGuid();
        #endregion

        #region Constructor/Destructor
        public MDFieldVM()
        {
        }

        public MDFieldVM(TUnknownField data) : this()
        {
            LoadData(data);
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
        #endregion

        #region Class Functions
        /// <summary>
        /// Returns true for every input, including null and the types that LoadData and SaveData
        /// ignore.
        /// </summary>
        public override bool CanHandle(object data)
        {
            return true;
        }

        public override void LoadData(object data)
        {
            if (data is TUnknownField)
            {
                TUnknownField tField = data as TUnknownField;
                this.m_Prompt = tField.DisplayName;
                this.m_Name = tField.DisplayName;
            }
        }

        public override void SaveData(object data)
        {
            if (data is TUnknownField)
            {
                (data as TUnknownField).Parse(Value);
            }
        }

        /// <summary>
        /// The control is created on the first read and reused afterwards.
        /// </summary>
        public override UserControl PreferredUI
        {
            get
            {
                if (_preferredUI == null)
                {
                    _preferredUI = new MDField();
                }
                return _preferredUI;
            }
        }
        #endregion
    }
}
