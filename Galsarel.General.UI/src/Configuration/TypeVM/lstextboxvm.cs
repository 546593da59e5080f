/*
 * Edits a free-text local setting. Its prompt and enabled state are set as for the other editors,
 * Value holds the stored string, and ValueAsString returns it unchanged.
 */
using System;
using Galsarel.General.Configuration;
using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration.TypeVM
{
    public class LSTextBoxVM : LSTypeBaseVM
    {

        public LSTextBoxVM(DSLocalSettings.LocalSettingRow row)
        {
            m_Prompt = EditableLocalSettings.settings[row.Name].FriendlyName;
            m_IsEnabled = !row.IsFromCEC;
            LoadData(row);
        }

        #region overrides
        private Guid m_id = Guid.NewGuid();

        public override Guid ID
        {
            get
            {
                return this.m_id;
            }
        }

        public override void LoadData(DSLocalSettings.LocalSettingRow row)
        {
            string value = row.Value;
            // A null or empty stored value is replaced by the formatted "Generic_Product_Name"
            // string. Saving without editing then writes that text back.
            if (string.IsNullOrEmpty(value))
            {
                this.Value = General.Resources.AppStrings.Format("Generic_Product_Name");
            }
            else
            {
                this.Value = value;
            }
        }

        private UserControl m_preferedUi;
        public override UserControl PreferredUI
        {
            get
            {
                if (this.m_preferedUi == null)
                {
                    m_preferedUi = new Editable.UI.LSTextBox();
                }
                return this.m_preferedUi;
            }
        }
        #endregion

        public override string ValueAsString()
        {
            // Returns null if Value is not a string.
            return this.Value as string;
        }
    }
}
