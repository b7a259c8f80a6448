// Stand-in for the maker's licensing library (no licence server here): it knows no licensee and refuses every code.
namespace Licensing.Helpers
{
    public static class PasswordResetHelper
    {
        /// <summary>
        /// Without a licence there is no reset key, so no entered key matches.
        /// </summary>
        public static int? GetPasswordResetKey(string psychName, int sessionId)
        {
            return null;
        }
    }
}
