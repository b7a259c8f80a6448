/*
 * Cutoff outcomes, each with a parenthesized Display name such as "(Pass)". None is 0, the default
 * value.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public enum SubtestCutoffStrings
    {
        [Display(Name = "")] None = 0,
        [Display(Name = "(Pass)")] Pass,
        [Display(Name = "(Caution)")] Caution,
        [Display(Name = "(Warning)")] Warning,
        [Display(Name = "(Fail)")] Fail,
        [Display(Name = "(Missing)")] Missing
    }
}
