/*
 * Month choices. NoSelection comes first with value 0 and an empty Display name, so Jan is 1 and
 * Dec is 12.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public enum Month
    {
        [Display(Name = "")]NoSelection,
        Jan,
        Feb,
        Mar,
        Apr,
        May,
        Jun,
        Jul,
        Aug,
        Sep,
        Oct,
        Nov,
        Dec
    }
}
