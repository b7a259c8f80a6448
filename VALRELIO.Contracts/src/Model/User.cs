using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// Login account. The password is kept only as a hash plus a per-user salt.
    /// </summary>
    public class User : BaseEntity 
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string PasswordHash { get; set; }
        public string Salt { get; set; }    //Random Salt (String of size SALT_SIZE which is initialized during application login page view loading). The hash is created by joining the cleartext password and the Salt.

        //EF: Foreign key
        public List<Role> Roles { get; set; }

        /// <summary>
        /// Public static field, not const, so its value can be reassigned.
        /// </summary>
        public static string DEFAULT_USERNAME = "Default";

        /// <summary>
        /// Defect 1496.
        /// Need the private empty constructor for EF to use when the cret tables get created at the start.
        /// </summary>
        private User()
        {
        }

        /// <summary>
        /// Defect 1496
        /// Public constructor used to create the default user.
        /// </summary>
        public User(string username, List<Role> roles)
        {
            // PasswordHash and Salt stay null until they are set separately.
            Username = username;
            Roles = roles;
        }
    }
}
