/*
 * Mutable data holder naming a setting, its group and type, with its values before and after a
 * change.
 */
using System;
using System.ComponentModel;

namespace Galsarel.General.Configuration
{
    /// <summary>
    /// Hidden from IntelliSense listings, yet still usable from code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SettingsChangedMessage
    {
        // DO NOT delete these properties, need for information
        public string Setting { get; set; }
        public string Group { get; set; }

        public string SettingType { get; set; }

        public Object OldValue { get; set; }
        public Object NewValue { get; set; }
    }
}
