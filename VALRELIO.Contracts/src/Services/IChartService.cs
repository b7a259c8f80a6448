/*
 * Holds the chosen chart type and whether regression is shown.
 */
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Services
{
    public interface IChartService
    {
        ChartType ChartType { get; set; }
        bool IsShowRegression { get; set; }
    }
}
