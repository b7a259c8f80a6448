/*
 * Exposes Password, Password2 and CurrentPassword, each typed as SecureString rather than string.
 */
using System.Security;

namespace VALRELIO.Contracts.Interfaces
{
    public interface IConfirmPassword
    {
        SecureString Password { get; }
        SecureString Password2 { get; }
        SecureString CurrentPassword { get; }
    }
}
