/*
 * Age scope choices: adults, children, or both together.
 */
namespace VALRELIO.Contracts.Model
{
    public enum AgeRanges
    {
        Adults,
        Children,
        Both
    }
}
