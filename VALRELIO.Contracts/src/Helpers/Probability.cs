/*
 * Builds a random string of the requested length from 62 letters and digits, drawing each
 * character independently through RandomSingleton. A length of zero gives an empty string.
 */
using System.Linq;

namespace VALRELIO.Contracts.Helpers
{
    public static class Probability
    {
        public static string RandomAlphanumericString(int length)
        {
            return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789", length)
                  .Select(s => s[RandomSingleton.Instance.Next(s.Length)]).ToArray());
        }
    }
}
