using System;
using System.Globalization;
using System.Windows.Data;

namespace Galsarel.Outlook.UI.SyncConflicts
{
    /// <summary>
    /// Shows a conflict's type (naming or properties) as its name in the conflicts list.
    /// </summary>
    public class ConflictTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
