using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Core.Objects;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// Birth date stored as separate month, day and year fields. Equality and hashing use only
    /// these three values, so two rows with different Ids but the same date compare equal.
    /// </summary>
    public class DateOfBirth : BaseEntity, IEquatable<DateOfBirth>
    {
        public int Id { get; set; }

        public Month Month { get; set; }
        public int Day { get; set; }
        public int Year { get; set; }

        public virtual IList<Patient> Patients { get; set; }

        public DateOfBirth()
        {
        }

        public DateOfBirth(DateTime dateTime)
        {
            // Assumes the Month enum values run 1 to 12 in calendar order, matching
            // DateTime.Month.
            Month = (Month)dateTime.Month;
            Day = dateTime.Day;
            Year = dateTime.Year;
        }

        public DateOfBirth(Month month, int day, int year)
        {
            Month = month;
            Day = day;
            Year = year;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException if the stored parts do not form a real date, for
        /// example February 30.
        /// </summary>
        public DateTime ToDateTime()
        {
            return new DateTime(Year, (int)Month, Day);
        }

        /// <summary>
        /// Month prints as its enum name, not its number, so the CSV text reads like "Name/5/1980"
        /// and is not a numeric date.
        /// </summary>
        public string ToCsvFormat()
        {
            return Month + @"/" + Day + @"/" + Year;
        }
        public override string ToString()
        {
            return Month + " " + Day + ", " + Year;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DateOfBirth);
        }

        /// <summary>
        /// Method to test equality.
        /// </summary>
        public bool Equals(DateOfBirth other)
        {
            // If parameter is null return false:
            if ((object)other == null)
            {
                return false;
            }

            //If Both are pointing to the same object/reference
            if ((object)this == other)
            {
                return true;
            }

            // If run-time types are not exactly the same, return false. A date loaded from the
            // database is an EF proxy of DateOfBirth, which counts as the same type.
            if (ObjectContext.GetObjectType(GetType()) != ObjectContext.GetObjectType(other.GetType()))
            {
                return false;
            }

            // Compare Month, Day and Year
            return (Month == other.Month && Day == other.Day && Year == other.Year);
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal dates always give equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode()
        {
            return new {Month, Day, Year}.GetHashCode();
        }

        /// <summary>
        /// Compares values, not references. Two nulls are equal, and one null against one non-null
        /// is never equal.
        /// </summary>
        public static bool operator ==(DateOfBirth dob1, DateOfBirth dob2)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(dob1, dob2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object) dob1 == null) || ((object) dob2 == null))
            {
                return false;
            }

            return dob1.Equals(dob2);
        }

        public static bool operator !=(DateOfBirth dob1, DateOfBirth dob2)
        {
            return !(dob1 == dob2);
        }
    }
}
