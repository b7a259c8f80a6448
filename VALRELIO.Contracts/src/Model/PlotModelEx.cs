/*
 * A PlotModel that can be moved to another plot view. Its own AttachPlotView detaches the model
 * from the current view before attaching the new one, and calls PlotModel's private implementation
 * through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using OxyPlot;

namespace VALRELIO.Contracts.Model
{
    public class PlotModelEx : PlotModel, IPlotModel
    {
        private static readonly Type BaseType = typeof(PlotModelEx).BaseType; // gets PlotModel
        /// <summary>
        /// Explicit interface implementations are private and final, so this finds PlotModel's own
        /// IPlotModel.AttachPlotView once per type.
        /// </summary>
        private static readonly MethodInfo BaseAttachMethod = BaseType.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) // gets detached or attached
                .Where(methodInfo => methodInfo.IsFinal && methodInfo.IsPrivate)
                .Where(methodInfo => methodInfo.Name.EndsWith("AttachPlotView")) // gets attached
                .FirstOrDefault();

        void IPlotModel.AttachPlotView(IPlotView plotView)
        {
            if (plotView != null && PlotView != null && !object.Equals(plotView, PlotView))
            {
                // detach first
                BaseAttachMethod.Invoke(this, new object[] { null });

                // then attach
                BaseAttachMethod.Invoke(this, new object[] { plotView });
                return;
            }

            BaseAttachMethod.Invoke(this, new object[] { plotView });
        }
    }
}
