using System;
using VALRELIO.Contracts.Model;
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Helpers
{
    public static class EnumExtension
    {
        public static string ToDescription(this Enum en)
        {
            var memberInfo = en.GetType().GetMember(en.ToString());

            if (memberInfo != null && memberInfo.Length > 0)
            {
                var attributes = memberInfo[0].GetCustomAttributes(typeof(DisplayText), false);

                if (attributes != null && attributes.Length > 0)
                {
                    return ((DisplayText)attributes[0]).Text;
                }
            }

            return en.ToString();
        }

        /// <summary>
        /// Send in any enum and get the attribute associated with it
        /// </summary>
        public static T GetAttribute<T>(this Enum value) where T : Attribute
        {
            var members = value.GetType().GetMember(value.ToString());
            if (members.Length == 0)
                return null;

            var attributes = members[0].GetCustomAttributes(typeof(T), false);
            return attributes.Length > 0 ? (T)attributes[0] : null;
        }

        /// <summary>
        /// Send in any Enum and if it has a DisplayName attribute get it and return it or just return the value as a string
        /// </summary>
        public static string GetDisplayAttribute(this Enum value)
        {
            DisplayAttribute DisplaynameAttribute = GetAttribute<DisplayAttribute>(value);

            if (DisplaynameAttribute != null)
                return DisplaynameAttribute.Name;
            else
                return value.ToString();

        }

    }
}
