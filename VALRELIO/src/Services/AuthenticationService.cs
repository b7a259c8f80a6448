using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace VALRELIO.Services
{
    /// <summary>
    /// Keeps the users' passwords as a SHA-256 hash of the password joined with a random per-user
    /// salt (User.PasswordHash, User.Salt). Methods return the user they acted on, or null when the
    /// user is unknown or the password is wrong.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        #region Private Fields

        private const int SALT_SIZE = 16;
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ValrelioContext context;

        #endregion Private Fields

        #region Public Properties

        public bool IsAppClosing { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public AuthenticationService()
        {
            context = new ValrelioContext();
        }

        #endregion Public Constructors

        #region Public Methods

        public User AuthenticateUser(string username, string password)
        {
            var user = FindUser(username);
            if (user == null || user.PasswordHash == null || password == null)
            {
                return null;
            }

            return HashPassword(password, user.Salt) == user.PasswordHash ? user : null;
        }

        public ObservableCollection<User> GetAllUsers()
        {
            return new ObservableCollection<User>(context.Users.ToList());
        }

        /// <summary>
        /// Adds a user with the password. A user that exists but has no password yet, such as the
        /// seeded Default user, gets the password; a user that has one is left alone (null).
        /// </summary>
        public User CreateUser(string username, string password)
        {
            var user = FindUser(username);
            if (user == null)
            {
                user = context.Users.Add(new User(username, new List<Role>()));
            }
            else if (user.PasswordHash != null)
            {
                Log.Warn("CreateUser: user " + username + " already has a password");
                return null;
            }

            return SetPassword(user, password);
        }

        public User ChangePassword(string username, string currentPassword, string newPassword)
        {
            var user = AuthenticateUser(username, currentPassword);
            return user == null ? null : SetPassword(user, newPassword);
        }

        public User ResetPassword(string username, string newPassword)
        {
            var user = FindUser(username);
            return user == null ? null : SetPassword(user, newPassword);
        }

        #endregion Public Methods

        #region Private Methods

        private User FindUser(string username)
        {
            return context.Users.FirstOrDefault(u => u.Username == username);
        }

        private User SetPassword(User user, string password)
        {
            var salt = new byte[SALT_SIZE];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(salt);
            }

            user.Salt = Convert.ToBase64String(salt);
            user.PasswordHash = HashPassword(password, user.Salt);
            try
            {
                context.SaveChanges();
            }
            catch (Exception e)
            {
                Log.Error("Error saving the password of " + user.Username, e);
                throw;
            }

            return user;
        }

        private static string HashPassword(string password, string salt)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password + salt)));
            }
        }

        #endregion Private Methods
    }
}
