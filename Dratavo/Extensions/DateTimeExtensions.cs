/*
 * Converts Local-kind DateTime values to UTC and returns Utc and Unspecified values unchanged.
 */
namespace Dratavo.Extensions
{
    using System;

    public static class DateTimeExtensions
    {
        public static DateTime NormalizeToUtc(this DateTime value)
        {
            if (value.Kind == DateTimeKind.Local)
                return value.ToUniversalTime();

            return value;
        }
    }
}
