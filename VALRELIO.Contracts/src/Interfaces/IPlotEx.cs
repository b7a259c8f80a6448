/*
 * Extends OxyPlot's IPlotModel with a ShowPlot method that returns a string.
 */
using VALRELIO.Contracts.Model;
using OxyPlot;

namespace VALRELIO.Contracts.Interfaces
{
    public interface IPlotEx : IPlotModel
    {
        string ShowPlot();
    }
}
