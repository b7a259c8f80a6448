/*
 * Education levels, each with a Display name. NoSelection is pinned to 0, so default(Education)
 * means no selection.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public enum Education
    {
        [Display(Name = "No Selection")]NoSelection = 0,
        /// <summary>
        /// Later members count up from 0 implicitly. SixOrLess is 1, HighSchool is 3 and Doctoral
        /// is 10.
        /// </summary>
        [Display(Name = "6 Years or Less")]SixOrLess,
        [Display(Name = "7 - 11 Years")]SevenToEleven,
        [Display(Name = "High School Graduate")]HighSchool,
        [Display(Name = "1 Year College")]OneYearCollege,
        [Display(Name = "2 Years College")]TwoYearsCollege,
        [Display(Name = "3 Years College")]ThreeYearsCollege,
        [Display(Name = "College Degree")]CollegeDegree,
        [Display(Name = "Masters Degree")]MastersDegree,
        [Display(Name = "Post-Masters Work")]PostMastersWork,
        [Display(Name = "Doctoral (MD, PhD..)")]Doctoral
    }
}
