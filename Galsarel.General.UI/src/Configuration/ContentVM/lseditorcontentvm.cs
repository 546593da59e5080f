/*
 * Builds one editor control per editable local setting and writes the edited values back.
 * LoadValues walks EditableLocalSettings.settings, reads each row from LocalSettings.Instance,
 * creates the view model type listed for that key with the row as its argument, and keeps the view
 * model by row name. It also adds the view model's preferred control, with the view model as
 * DataContext, to Fields. SaveValues walks the same view models, updates each setting, broadcasts
 * the changes other parts react to, and then saves once.
 */
using Galsarel.General.Configuration;
using Galsarel.General.Messenger;
using Galsarel.General.UI.Configuration.TypeVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Galsarel.General.UI.Configuration.ContentVM
{
    public class LSEditorContentVM
    {
        public LSEditorContentVM()
        {
            // The field initializer for _view runs before the constructor body, so the view
            // already exists when it is bound here.
            this._view.DataContext = this;
        }

        public ObservableCollection<UserControl> Fields
        {
            get { return m_fields; }
        }

        public UserControl View
        {
            get { return _view; }
            set { _view = value; }
        }

        private ObservableCollection<UserControl> m_fields = new ObservableCollection<UserControl>();
        private Dictionary<string, LSTypeBaseVM> m_fieldDict = new Dictionary<string, LSTypeBaseVM>();

        private UserControl _view = new LSEditorContent();

        public void LoadValues()
        {
            this.Fields.Clear();
            // Clearing both collections lets LoadValues run again without duplicates. Without it,
            // Dictionary.Add would throw on a name that is already present.
            this.m_fieldDict.Clear();
            foreach (KeyValuePair<string, EditableLocalSettings.LocalSetting> pair in EditableLocalSettings.settings)
            {
                DSLocalSettings.LocalSettingRow row = LocalSettings.Instance[pair.Key];
                LSTypeBaseVM fieldVM = null;
                // The listed type must have a constructor that takes the row, as LSChoiceVM(row)
                // does, or this call throws.
                fieldVM = (LSTypeBaseVM)Activator.CreateInstance(pair.Value.Type, row);
                if (fieldVM != null)
                {
                    m_fieldDict.Add(row.Name, fieldVM);
                    AddMDToField(fieldVM);
                }
            }
        }
        /// <summary>
        /// Reads rows from the LocalSettings passed in rather than the singleton, one row per entry
        /// in the settings table.
        /// </summary>
        public List<DSLocalSettings.LocalSettingRow> GetRows(LocalSettings localSetting)
        {
            List<DSLocalSettings.LocalSettingRow> list = new List<DSLocalSettings.LocalSettingRow>();
            foreach (KeyValuePair<string, EditableLocalSettings.LocalSetting> pair in EditableLocalSettings.settings)
            {
                list.Add(localSetting[pair.Key]);
            }
            return list;
        }

        protected void AddMDToField(LSTypeBaseVM type)
        {
            UserControl mcontrol = type.PreferredUI;
            mcontrol.DataContext = type;
            Fields.Add(mcontrol);
        }

        public void SaveValues()
        {
            foreach (KeyValuePair<string, LSTypeBaseVM> field in this.m_fieldDict)
            {
                string str = field.Value.ValueAsString();
                // The view models set IsEnabled from !row.IsFromCEC, so the negation here hands
                // that flag back unchanged.
                LocalSettings.Instance.UpdateSetting(field.Key, str, !field.Value.IsEnabled);
                ApplySetting(field, str);
            }
            // One save after the loop covers every updated setting.
            LocalSettings.Instance.SaveSettings();
        }

        private void ApplySetting(KeyValuePair<string, LSTypeBaseVM> field, string valueasstr)
        {
            String name = field.Key;
            switch (name)
            {
                // Only UploadMode is broadcast. It carries the saved string, such as "CopyAsPdf",
                // to the app container.
                case "UploadMode":
                    ViewMessenger.Broadcast(ViewMessage.UploadModeChanged, valueasstr, ViewTarget.AppContainer);
                    break;
            }
        }
    }

}
