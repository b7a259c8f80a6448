// Stand-in for the maker's licensing library (no licence server here): it knows no licensee and refuses every code.
namespace Licensing.Services
{
    public interface ICheckRegistration
    {
        string GetUntrimmedPsychName();

        Model.LicenseStatus SaveLicense(string psychName, int sessionId, string regCode, int key);
    }
}
