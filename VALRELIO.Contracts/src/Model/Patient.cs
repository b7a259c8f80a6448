/*
 * A patient's identity and clinical details, plus derived display values: full name, initials, and
 * age from the birth date. It also holds the list of WmtResult records. Equals compares the
 * descriptive fields and not Id.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VALRELIO.Contracts.Model
{
    public class Patient : BaseEntity, IEquatable<Patient>
    {
        [Key]
        public int Id { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }

        [NotMapped]
        public string FullName
        {
            get { return LastName + @", " + FirstName; }
        }

        public string Initials
        {
            get
            {
                // Empty names give empty initials, so "Smith"/"Ann" gives "S, A" and a missing
                // first name gives "S, ".
                string lastInitial = !string.IsNullOrEmpty(LastName) ? LastName[0].ToString() : string.Empty;
                string firstInitial = !string.IsNullOrEmpty(FirstName) ? FirstName[0].ToString() : string.Empty;
                const string initialsStr = @"{0}, {1}";
                return string.Format(initialsStr, lastInitial, firstInitial);
            }
        }

        public Gender Gender { get; set; }

        public virtual DateOfBirth DateOfBirth { get; set; }

        /// <summary>
        /// Age in whole years as of today, or null when no birth date is set.
        /// </summary>
        public int? Age
        {
            get
            {
                if (DateOfBirth == null)
                {
                    return null;
                }
                else
                {
                    // Convert from DateTime to int
                    DateTime birthdate = DateOfBirth.ToDateTime();

                    DateTime now = DateTime.Today;
                    int age = now.Year - birthdate.Year;
                    // Subtracts one if this year's birthday has not yet come. Someone born on 15
                    // June and checked on 1 March, 30 years later, starts at 30 and ends at 29.
                    if (birthdate > now.AddYears(-age))
                    {
                        age--;
                    }

                    return age;
                }
            }
        }

        public Education Education { get; set; }

        public Diagnosis Diagnosis { get; set; }
        public SubDiagnosis SubDiagnosis { get; set; }
        public string Specify { get; set; }



        private ObservableCollection<WmtResult> _wmtResults { get; set; }
        public virtual ObservableCollection<WmtResult> WmtResults
        {
            // Created empty on first read, so callers can add results without a null check; only
            // subclasses can replace the collection.
            get { return _wmtResults ?? (_wmtResults = new ObservableCollection<WmtResult>()); }
            protected set { _wmtResults = value; }
        }

        public Patient()
        {
        }

        public override string ToString()
        {
            return Initials;
        }

        /// <summary>
        /// DateOfBirth is compared with its value-based == operator. Diagnosis and SubDiagnosis use
        /// reference ==, so two distinct Diagnosis objects with the same name do not match.
        /// </summary>
        public bool Equals(Patient other)
        {
            // If parameter is null return false:
            if ((object)other == null)
            {
                return false;
            }            
            
            // Return true if the fields match:
            return (FullName == other.FullName) && (Gender == other.Gender) 
                && (DateOfBirth == other.DateOfBirth) && (Education == other.Education)
                && (Diagnosis == other.Diagnosis) && (SubDiagnosis == other.SubDiagnosis) 
                && (Specify == other.Specify);
        }
    }
}
