using VALRELIO.Contracts.Services;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// The chart shown in the chart builder while the choices are made.
    /// </summary>
    public class ChartPreviewViewModel : ChartViewModel
    {
        public ChartPreviewViewModel(IGroupsService groupsService, IChartService chartService)
            : base(groupsService, chartService)
        {
        }
    }
}
