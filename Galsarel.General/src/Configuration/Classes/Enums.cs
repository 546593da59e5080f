namespace Galsarel.General.Configuration.Classes {
    /// <summary>
    /// Enumerates the possible sources of configuration values.
    /// </summary>
    public enum SettingSources {
        /// <summary>
        /// The numbers are fixed, so stored or exchanged values keep their meaning if members are
        /// added.
        /// </summary>
        Registry    = 0,
        Hermes      = 1,
        CEC         = 2
    }

    
    /// <summary>
    /// Enumerates the possible scope of the setting.
    /// </summary>
    public enum SettingScope {
        /// <summary>
        /// None is zero, so it is the value of an unset scope.
        /// </summary>
        None        = 0,
        User        = 1,
        Global      = 2,
        /// <summary>
        /// The Only forms restrict a setting to one scope, unlike User and Global.
        /// </summary>
        UserOnly    = 3,
        GlobalOnly  = 4
    }

}
