/*
 * String and byte-array helpers: hex text, clamped replacement at an index, and splitting
 * camel-case words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace VALRELIO.Contracts.Helpers
{
    public static class StringExtension
    {
        /// <summary>
        /// Convert bytes to 'hex' representation
        /// </summary>
        /// <param name="bytes">bytes to convert</param>
        /// <returns>hex</returns>
        public static string ToHex(this byte[] bytes)
        {
            // BitConverter yields "0A-FF"; removing the dashes gives "0AFF".
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        public static string ReplaceAt(this string str, int index, int length, string replace)
        {
            // Length is clamped to what remains, so "abcdef".ReplaceAt(4, 10, "X") gives "abcdX".
            return str.Remove(index, Math.Min(length, str.Length - index))
                    .Insert(index, replace);
        }

        public static string ToFriendlyString(this string str) //converts camel-case into multiple words
        {
            // First splits before the last capital of a run of capitals, then between a lower-case
            // letter and a following non-lower one, so "HTMLParserTest" becomes "HTML Parser
            // Test".
            return Regex.Replace(Regex.Replace(str, @"(\P{Ll})(\P{Ll}\p{Ll})", "$1 $2"), @"(\p{Ll})(\P{Ll})", "$1 $2");
        }
    }
}
