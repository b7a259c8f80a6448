/*
 * Declares a factory that returns a PlotModelEx, given a preview flag.
 */
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Factory
{
    public interface IPlotFactory
    {
        PlotModelEx ShowPlot(bool isPreview);
    }
}
