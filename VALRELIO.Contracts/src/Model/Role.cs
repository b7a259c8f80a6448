/*
 * Persisted role with a RoleName, ordered by that RoleName's own CompareTo. Against null or an
 * object that is not a Role, it returns 1, so it sorts after.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public class Role : BaseEntity, IComparable, IComparable<Role>
    {
        public int Id { get; set; }
        public RoleName RoleName { get; set; }

        /// <summary>
        /// For EF, which materialises roles through it.
        /// </summary>
        protected Role()
        {
        }

        public Role(RoleName roleName)
        {
            RoleName = roleName;
        }

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            return CompareTo(obj as Role);
        }

        public int CompareTo(Role other)
        {
            if (other == null) return 1;
            return (RoleName.CompareTo(other.RoleName));
        }
    }
}
