// Stand-in for the maker's licensing library (no licence server here): it knows no licensee and refuses every code.
namespace Licensing.Model
{
    public enum LicenseStatus
    {
        InValid
    }
}
