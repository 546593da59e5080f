using System;
using ZenvoLin.Client.Extensions;

namespace Engage.ViewModels
{
    /// <summary>
    /// Conversions shared by the view models: engine dates, sizes and short account names.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The host of a URL such as "https://contoso.example/sites/a" ("contoso.example"); any other name as it is.
        /// </summary>
        public static string GetHostName(string name)
        {
            Uri uri;
            return Uri.TryCreate(name, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(uri.Host) ? uri.Host : name;
        }

        /// <summary>
        /// The engine keeps its dates in UTC.
        /// </summary>
        public static DateTime MarshalDateTime(ZenvoLin.IDateTime dateTime)
        {
            return DateTime.SpecifyKind(dateTime.ToDateTime(), DateTimeKind.Utc);
        }

        public static string FormatSize(int size)
        {
            string[] units = { "B", "KB", "MB", "GB" };
            double value = size;
            int unit = 0;
            for (; value >= 1024 && unit < units.Length - 1; unit++)
                value /= 1024;
            return unit == 0 ? size + " " + units[0] : value.ToString("0.#") + " " + units[unit];
        }

        /// <summary>
        /// The local date and time of an engine date; null when the engine gives none.
        /// </summary>
        public static string FormatDate(ZenvoLin.IDateTime dateTime)
        {
            return dateTime == null ? null : MarshalDateTime(dateTime).ToLocalTime().ToString("g");
        }
    }
}
