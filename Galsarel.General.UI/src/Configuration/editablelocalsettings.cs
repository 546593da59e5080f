/*
 * Static tables that define which local settings the editor shows. settings maps each setting key
 * to the editor view model type that LSEditorContentVM creates by reflection and to its localized
 * label. choices supplies the option list for each key that is edited through LSChoiceVM.
 */
using Galsarel.General.Resources;
using Galsarel.General.UI.Configuration.TypeVM;
using System;
using System.Collections.Generic;

namespace Galsarel.General.UI.Configuration
{
    public static class EditableLocalSettings
    {
        /// <summary>
        /// Each Type must derive from LSTypeBaseVM and have a constructor that takes a
        /// LocalSettingRow. Each key is looked up in LocalSettings.Instance when the editor loads.
        /// </summary>
        public static readonly Dictionary<string, LocalSetting> settings = new Dictionary<string, LocalSetting>()
        {
            { "SyncInterval", new LocalSetting(){ Type=typeof(LSChoiceVM), FriendlyName=Strings.Settings_Sync_Interval } },
            { "UseWebView", new LocalSetting(){ Type=typeof(LSBooleanVM), FriendlyName=Strings.Settings_UseWebView } },
            { "ManuallyPageDocuments", new LocalSetting(){ Type=typeof(LSBooleanVM), FriendlyName=Strings.Settings_ManuallyPageDocuments } },
            { "MetadataEditingRestricted", new LocalSetting(){ Type=typeof(LSBooleanVM), FriendlyName=Strings.Settings_Metadata_Editing_Restricted } },
            { "ShowRequiredMetadataFieldsOnly", new LocalSetting(){ Type=typeof(LSBooleanVM), FriendlyName=Strings.Settings_Show_Only_Required_Fields } },
            { "UploadMode", new LocalSetting(){ Type=typeof(LSChoiceVM), FriendlyName=Strings.Setting_UploadMode } },
            { "AutoShowSyncPane", new LocalSetting(){ Type= typeof(LSBooleanVM), FriendlyName=Strings.Setting_AutoShowSyncPane } },
            { "VerboseLogging", new LocalSetting() { Type=typeof(LSBooleanVM), FriendlyName=Strings.Setting_EnableVerboseLogging } }
        };



        /// <summary>
        /// Each key mapped to LSChoiceVM above needs an entry here, because that constructor
        /// indexes this dictionary. The third argument is the string stored and matched. For
        /// SyncInterval the values follow the labels in seconds, such as 10 minutes giving "600",
        /// and "-1" pairs with Never.
        /// </summary>
        public static readonly Dictionary<string, ChoiceNodeList> choices = new Dictionary<string, ChoiceNodeList>()
        {
            { "SyncInterval", new ChoiceNodeList(){
                new ChoiceNode("SyncInterval", String.Format(Strings.Sync_Interval_Minutes,"5"), "300"),
                new ChoiceNode("SyncInterval", String.Format(Strings.Sync_Interval_Minutes,"10"), "600"),
                new ChoiceNode("SyncInterval", String.Format(Strings.Sync_Interval_Minutes,"15"), "900"),
                new ChoiceNode("SyncInterval", String.Format(Strings.Sync_Interval_Minutes,"30"), "1800"),
                new ChoiceNode("SyncInterval", Strings.Sync_Interval_Hourly, "3600"),
                new ChoiceNode("SyncInterval", Strings.Sync_Interval_Daily, "86400"),
                new ChoiceNode("SyncInterval", Strings.Sync_Interval_Never, "-1")
            }},
            { "UploadMode", new ChoiceNodeList(){
                new ChoiceNode("UploadMode", Strings.Ribbon_Label_CopyButton, "Copy"),
                new ChoiceNode("UploadMode", Strings.Label_Options_CopyAsPdf, "CopyAsPdf"),
                new ChoiceNode("UploadMode", Strings.Ribbon_Label_MoveButton, "Move")
            }},
        };

        /// <summary>
        /// One settings entry: the editor view model type to create and the prompt it shows.
        /// </summary>
        public class LocalSetting
        {
            public Type Type;
            public string FriendlyName;
        }
    }
}
