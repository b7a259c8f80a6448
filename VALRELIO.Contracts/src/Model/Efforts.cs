/*
 * Effort ratings: Good is fixed at 0, then Mixed is 1 and Poor is 2.
 */
using System.ComponentModel.DataAnnotations;

namespace VALRELIO.Contracts.Model
{
    public enum Efforts
    {
        Good = 0,
        Mixed,
        Poor
    }
}
