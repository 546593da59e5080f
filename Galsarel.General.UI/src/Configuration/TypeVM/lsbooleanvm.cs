/*
 * Edits a true/false local setting. It takes its prompt from the settings table, is enabled unless
 * the row has IsFromCEC set, turns the stored string into a bool Value, and writes that bool back
 * as "true" or "false".
 */
using System;
using Galsarel.General.Configuration;
using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration.TypeVM
{
    public class LSBooleanVM : LSTypeBaseVM
    {

        public LSBooleanVM(DSLocalSettings.LocalSettingRow row)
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
            // Only "true", in any letter case, becomes true; values such as "yes", "1" or ""
            // become false.
            if (row.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase) == true)
            {
                this.Value = true;
            }
            else
            {
                this.Value = false;
            }
        }

        private UserControl _preferredUI;
        /// <summary>
        /// The control is created on first read and then reused, so each read returns the same
        /// instance.
        /// </summary>
        public override UserControl PreferredUI
        {
            get
            {
                if (this._preferredUI == null)
                {
                    _preferredUI = new LSBoolean();
                }
                return _preferredUI;
            }
        }
        #endregion

        public override string ValueAsString()
        {
            // A Value that is null or not a bool gives "false".
            Nullable<bool> val = this.Value as Nullable<bool>;
            if (val is bool)
            {
                if (val == true)
                    return "true";
                return "false";
            }

            return "false";
        }
    }
}
