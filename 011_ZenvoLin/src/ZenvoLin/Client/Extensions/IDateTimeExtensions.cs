using System;

namespace ZenvoLin.Client.Extensions
{
    public static class IDateTimeExtensions
    {
        public static DateTime ToDateTime(this IDateTime date)
        {
            // Seconds are the smallest unit, and the Kind is Unspecified. The DateTime constructor
            // throws ArgumentOutOfRangeException if a field is out of range, for example month 0.
            return new DateTime((int)date.getYear(), (int)date.getMonth(), (int)date.getDay(), (int)date.getHour(), (int)date.getMinute(), (int)date.getSecond());
        }
    }
}
