/*
 * Turns the current local time, or a given DateTime, into fixed text layouts; day and month names
 * come from the current culture.
 */
using System;

namespace GenericHelperLibrary.DateTimeHelp
{
    public static class DateTimeHelper
    {
        public static string GetFormattedDateTime1()
        {
            return DateTime.Now.ToString("yyMMdd HHmmss");
        }

        /// <summary>
        /// Same compact layout as the parameterless overload: two-digit year, month and day, a
        /// space, then 24-hour hour, minute and second.
        /// </summary>
        public static string GetFormattedDateTime1(DateTime dateTime)
        {
            return dateTime.ToString("yyMMdd HHmmss");
        }

        // Get's the current time in the following format : Sun, 01 Jan, 1900    00:00:00    UTC -05:00
        public static string GetFormattedDateTime2()
        {
            return DateTime.Now.ToString("ddd, dd MMM, yyyy    HH:mm:ss    UTC zzz");
        }
    }
}
