// Stand-in for the maker's licensing library (no licence server here): it knows no licensee and refuses every code.
using Licensing.Model;

namespace Licensing.Services
{
    public class CheckRegistration : ICheckRegistration
    {
        /// <summary>
        /// No licence is on record, so there is no licensee name.
        /// </summary>
        public string GetUntrimmedPsychName()
        {
            return string.Empty;
        }

        /// <summary>
        /// No licence server can confirm the code, so every code is refused.
        /// </summary>
        public LicenseStatus SaveLicense(string psychName, int sessionId, string regCode, int key)
        {
            return LicenseStatus.InValid;
        }
    }
}
