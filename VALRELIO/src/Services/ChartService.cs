using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace VALRELIO.Services
{
    /// <summary>
    /// Holds the chart choices shared by the chart builder, the chart and the chart report.
    /// </summary>
    public class ChartService : IChartService
    {
        public ChartType ChartType { get; set; }

        public bool IsShowRegression { get; set; }
    }
}
