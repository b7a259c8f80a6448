/*
 * Ways that chart comparison groups are chosen, including having none selected.
 */
namespace VALRELIO.Contracts.Model
{
    public enum ChartGroupsType
    {
        BestFit,
        CustomSelections,
        Standard,
        NoSelectedGroups
    }
}
