/*
 * Gender choices with Display names. NoSelection is 0, the enum's default value.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public enum Gender
    {
        [Display(Name = "No Selection")]NoSelection = 0,
        [Display(Name = "Male")]Male,
        [Display(Name = "Female")]Female
    }
}
