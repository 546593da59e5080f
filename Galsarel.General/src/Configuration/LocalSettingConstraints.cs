using System;

namespace Galsarel.General.Configuration
{
    /// <summary>
    /// A value that is no boolean falls back to the setting's default value.
    /// </summary>
    public class LocalSettingBoolConstraint
    {
        public void Check(DSLocalSettings.LocalSettingRow row)
        {
            bool value;
            if (!bool.TryParse(row.Value, out value) && bool.TryParse(row.DefaultValue, out value))
                row.Value = value.ToString();
        }
    }

    /// <summary>
    /// A whole number is held within the setting's Minimum and Maximum where those are set; other values stay as they are.
    /// </summary>
    public class LocalSettingLongConstraint
    {
        public void Check(DSLocalSettings.LocalSettingRow row)
        {
            long value, limit;
            if (!long.TryParse(row.Value, out value))
                return;
            if (long.TryParse(row.Minimum, out limit) && value < limit)
                row.Value = limit.ToString();
            else if (long.TryParse(row.Maximum, out limit) && value > limit)
                row.Value = limit.ToString();
        }
    }

    public class LocalSettingIntConstraint : LocalSettingLongConstraint
    {
    }
}
