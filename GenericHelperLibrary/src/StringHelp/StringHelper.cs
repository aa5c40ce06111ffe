/*
 * Extension methods that replace only the first or only the last occurrence of a substring,
 * returning the text unchanged when the substring is absent.
 */
using System;

namespace GenericHelperLibrary.StringHelp
{
    public static class StringHelper
    {
        public static string ReplaceFirst(this string text, string search, string replace)
        {
            // IndexOf and LastIndexOf with a string argument compare using the current culture.
            int pos = text.IndexOf(search);

            if (pos < 0)
            {
                return text;
            }

            // Example: "a-b-c".ReplaceFirst("-", "+") finds position 1 and gives "a+b-c";
            // ReplaceLast gives "a-b+c".
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        public static string ReplaceLast(this string text, string search, string replace)
        {
            int pos = text.LastIndexOf(search);

            if (pos < 0)
            {
                return text;
            }

            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
    }
}
