// Stand-in for OxyPlot.Wpf's PlotView (the package is not served): it attaches its PlotModel and draws nothing.
using System.Windows;
using System.Windows.Controls;

namespace OxyPlot.Wpf
{
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, ModelChanged));

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public PlotModel ActualModel
        {
            get { return Model; }
        }

        Model IView.ActualModel
        {
            get { return Model; }
        }

        public IController ActualController
        {
            // Null here, whereas OxyPlot's PlotView gives its own default controller.
            get { return null; }
        }

        public OxyRect ClientArea
        {
            get { return new OxyRect(0, 0, ActualWidth, ActualHeight); }
        }

        /// <summary>
        /// Brings the model's axes and series up to date; nothing is drawn.
        /// </summary>
        public void InvalidatePlot(bool updateData = true)
        {
            // Only updates the model here; OxyPlot's PlotView also renders the plot again.
            if (Model != null)
            {
                ((IPlotModel)Model).Update(updateData);
            }
        }

        public void HideTracker()
        {
        }

        public void HideZoomRectangle()
        {
        }

        public void SetClipboardText(string text)
        {
            Clipboard.SetText(text);
        }

        public void SetCursorType(CursorType cursorType)
        {
        }

        /// <summary>
        /// Empty here, while OxyPlot's PlotView shows the tracker.
        /// </summary>
        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
        }

        private static void ModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (PlotView)d;
            if (e.OldValue != null)
            {
                ((IPlotModel)e.OldValue).AttachPlotView(null);
            }

            if (e.NewValue != null)
            {
                ((IPlotModel)e.NewValue).AttachPlotView(view);
                view.InvalidatePlot();
            }
        }
    }
}
