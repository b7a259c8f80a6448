using VALRELIO.Contracts.Services;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// The chart the chart builder renders off screen for the clipboard.
    /// </summary>
    public class ChartCopyViewModel : ChartViewModel
    {
        public ChartCopyViewModel(IGroupsService groupsService, IChartService chartService)
            : base(groupsService, chartService)
        {
        }
    }
}
