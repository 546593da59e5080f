using System;
using System.Security.Principal;

namespace ZenvoLin.Client.Extensions
{
    /// <summary>
    /// Extension methods for the service's date type; the conversion keeps whole seconds only and
    /// makes no time zone adjustment.
    /// </summary>
    public static class IDateTimeExtensions
    {
        /// <summary>
        /// Convert a ZenvoLin.IDateTime into a C# DateTime structure.
        /// </summary>
        public static DateTime ToDateTime(this ZenvoLin.IDateTime dt)
        {
           // The DateTime constructor throws ArgumentOutOfRangeException when any part is out of
           // range, such as month 0, day 31 in a 30-day month or hour 24, so a bad service value
           // fails here instead of being clamped. The month getter's value is cast to int, so the
           // service's month numbering must already run from 1 to 12. No time zone or Kind is
           // given, so the result has DateTimeKind.Unspecified and the sub-second part is always
           // zero; for example 2020, 3, 15, 9, 5, 7 becomes 15 March 2020 09:05:07.000 with no
           // offset.
           return new DateTime(dt.getYear(), (int)dt.getMonth(), dt.getDay(), dt.getHour(), dt.getMinute(), dt.getSecond());
        }
    }
}
