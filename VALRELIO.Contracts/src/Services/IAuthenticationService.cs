using VALRELIO.Contracts.Model;
using System.Collections.ObjectModel;

namespace VALRELIO.Contracts.Services
{
    /// <summary>
    /// ChangePassword requires the current password and ResetPassword does not, so only
    /// ResetPassword sets a password without knowing the old one. Passwords arrive here as plain
    /// strings, so SecureString values from IConfirmPassword must be converted first. Each password
    /// method returns the User it acted on. IsAppClosing must be set before the ApplicationView
    /// closes for the save prompt to come before logout.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// Uses MembershipProvider to Authenticate a user.
        /// Creates a Roles provider cookie so that User.IsInRole() checks.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns>The authenticated user.</returns>
        User AuthenticateUser(string username, string password);

        /// <summary>
        /// Retrieves all the Users of the database from the MembershipProvider.
        /// </summary>
        /// <returns>ObservableCollection of Users from MembershipProvider.</returns>
        ObservableCollection<User> GetAllUsers();

        /// <summary>
        /// Uses MembershipProvider to create a new user.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns>The created user.</returns>
        User CreateUser(string username, string password);
        
        /// <summary>
        /// Uses MembershipProvider to change a user's password.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="currentPassword"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        User ChangePassword(string username, string currentPassword, string newPassword);

        /// <summary>
        /// Uses MembershipProvider to reset a user's password.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        User ResetPassword(string username, string newPassword);

        /// <summary>
        /// Checks to see if the current view is ApplicationView
        /// if Save set to true, app is closing, we do this because we Logout on ApplicationView Close
        /// and we may have to prompt for save first.
        /// </summary>
        bool IsAppClosing { get; set; }
    }
}
