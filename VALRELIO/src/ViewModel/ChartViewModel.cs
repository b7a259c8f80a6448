/*
 * Draws the shared WMT result together with the chart groups as an OxyPlot model. UpdatePlot
 * builds a complete new PlotModelEx on every call and swaps it in, so bindings see a new model
 * rather than an edited one. It reads the result from WmtResultInstance; the chart groups, base
 * group and display note from the groups service; and the chart type and regression flag from the
 * chart service. Each instance redraws when its view loads and whenever any UpdateChartMessage is
 * sent. The patient series comes first, followed by one series per chart group, and an optional
 * dashed regression line is drawn through the patient's points.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// The chart of the shared result (WmtResultInstance) against the chart groups, drawn as the
    /// chart service says: bars or lines of percent scores, or lines of Z-scores against the base
    /// group. It is drawn again on every UpdateChartMessage.
    /// </summary>
    public class ChartViewModel : ViewModelBase
    {
        private readonly IGroupsService _groupsService;
        private readonly IChartService _chartService;

        /// <summary>
        /// The empty label at index 0 lets the subtest points, placed at X 1 to 7 by ToPoints, land
        /// on the IR to LDFR categories; the same X becomes the column's category index in bar
        /// mode.
        /// </summary>
        private static readonly string[] SubtestLabels = { "", "IR", "DR", "CNS", "MC", "PA", "FR", "LDFR" };

        #region PlotModel property
        public const string PlotModelPropertyName = "PlotModel";

        private PlotModelEx _plotModel = new PlotModelEx();

        public PlotModelEx PlotModel
        {
            get
            {
                return _plotModel;
            }

            set
            {
                Set(() => PlotModel, ref _plotModel, value);
            }
        }
        #endregion

        private RelayCommand _loadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                // Draws as soon as the view loads, before any UpdateChartMessage arrives.
                return _loadedCommand ?? (_loadedCommand = new RelayCommand(UpdatePlot));
            }
        }

        /// <summary>
        /// Builds a new model from the current result, groups and chart settings.
        /// </summary>
        public void UpdatePlot()
        {
            WmtResult result = WmtResultInstance.Instance.WmtResult;
            // The subtitle is set before the null check, so an empty chart without a result still
            // shows the groups service's display note.
            var model = new PlotModelEx { Subtitle = _groupsService.ChartDisplayNote };
            if (result == null)
            {
                PlotModel = model;
                return;
            }
            // The title also names the patient series in the legend, so it is the patient's full
            // name, or result.ToString() when there is no patient.
            model.Title = result.Patient == null ? result.ToString() : result.Patient.FullName;

            var xAxis = new CategoryAxis { Position = AxisPosition.Bottom };
            xAxis.Labels.AddRange(SubtestLabels);
            model.Axes.Add(xAxis);

            bool isZScore = _chartService.ChartType == ChartType.ZScore;
            CompGroup baseGroup = _groupsService.BaseGroup;
            List<DataPoint> patientPoints;
            if (isZScore)
            {
                // The Z-score axis has no fixed range, while percent scores are pinned to 0 to
                // 100.
                model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = "Z-Score" });
                // Without a base group SetZScores is skipped, so the patient line shows whatever
                // ZScoreDataPointsNoBlank returns without fresh scores, while each group series
                // gets no points.
                if (baseGroup != null)
                {
                    result.SetZScores(baseGroup);
                }
                patientPoints = result.ZScoreDataPointsNoBlank;
            }
            else
            {
                model.Axes.Add(new LinearAxis { Position = AxisPosition.Left, Title = "Percent", Minimum = 0, Maximum = 100 });
                patientPoints = result.DataPointsNoBlank;
            }

            var series = new List<KeyValuePair<string, List<DataPoint>>>
            {
                new KeyValuePair<string, List<DataPoint>>(model.Title, patientPoints)
            };
            // A null ChartGroups is treated as empty, which leaves only the patient series.
            foreach (CompGroup group in _groupsService.ChartGroups ?? new List<CompGroup>())
            {
                series.Add(new KeyValuePair<string, List<DataPoint>>(group.Name,
                    isZScore ? GetGroupZScorePoints(group, baseGroup) : GetGroupPoints(group)));
            }

            foreach (var s in series)
            {
                // Only Bar uses columns; both Line and ZScore draw line series with circle
                // markers.
                if (_chartService.ChartType == ChartType.Bar)
                {
                    var columns = new ColumnSeries { Title = s.Key };
                    columns.Items.AddRange(s.Value.Select(p => new ColumnItem(p.Y, (int)p.X)));
                    model.Series.Add(columns);
                }
                else
                {
                    var line = new LineSeries { Title = s.Key, MarkerType = MarkerType.Circle };
                    line.Points.AddRange(s.Value);
                    model.Series.Add(line);
                }
            }

            // A line needs at least two points; it is fitted to the patient's points only, never
            // to the groups.
            if (_chartService.IsShowRegression && patientPoints.Count > 1)
            {
                model.Series.Add(GetRegressionLine(patientPoints));
            }

            PlotModel = model;
        }

        private static List<DataPoint> GetGroupPoints(CompGroup group)
        {
            // The seven means are listed in the same IR to LDFR order as SubtestLabels, so each
            // lands on its label.
            return ToPoints(new[] { group.IR, group.DR, group.CNS, group.MC, group.PA, group.FR, group.LDFR });
        }

        /// <summary>
        /// The group's means as Z-scores on the base group's means and SDs.
        /// </summary>
        private static List<DataPoint> GetGroupZScorePoints(CompGroup group, CompGroup baseGroup)
        {
            // Without a base group, Z-scores cannot be formed, so the group is given a series with
            // no points.
            if (baseGroup == null)
            {
                return new List<DataPoint>();
            }
            return ToPoints(new[]
            {
                CompGroup.GetZ(group.IR, baseGroup.IR, baseGroup.IR_SD), CompGroup.GetZ(group.DR, baseGroup.DR, baseGroup.DR_SD),
                CompGroup.GetZ(group.CNS, baseGroup.CNS, baseGroup.CNS_SD), CompGroup.GetZ(group.MC, baseGroup.MC, baseGroup.MC_SD),
                CompGroup.GetZ(group.PA, baseGroup.PA, baseGroup.PA_SD), CompGroup.GetZ(group.FR, baseGroup.FR, baseGroup.FR_SD),
                CompGroup.GetZ(group.LDFR, baseGroup.LDFR, baseGroup.LDFR_SD)
            });
        }

        /// <summary>
        /// Values for IR..LDFR at X 1..7; a missing value leaves a gap.
        /// </summary>
        private static List<DataPoint> ToPoints(decimal?[] values)
        {
            // Nulls are skipped but the index is kept, so later values stay on their subtests:
            // [50, null, 60] gives (1,50) and (3,60) and leaves a gap at DR.
            var points = new List<DataPoint>(values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != null)
                {
                    points.Add(new DataPoint(i + 1, (double)values[i].Value));
                }
            }
            return points;
        }

        /// <summary>
        /// The least-squares line through the patient's points, from IR to LDFR.
        /// </summary>
        private static LineSeries GetRegressionLine(List<DataPoint> points)
        {
            // Ordinary least squares. For (1,40), (2,50), (3,60): meanX 2, meanY 50, sxx 2, cross
            // sum 20, slope 10 and intercept 30, so the line runs from (1,40) to (7,100). When sxx
            // is 0 the line is flat at meanY.
            double meanX = points.Average(p => p.X);
            double meanY = points.Average(p => p.Y);
            double sxx = points.Sum(p => (p.X - meanX) * (p.X - meanX));
            double slope = sxx == 0 ? 0 : points.Sum(p => (p.X - meanX) * (p.Y - meanY)) / sxx;
            double intercept = meanY - slope * meanX;

            var line = new LineSeries { Title = "Regression", LineStyle = LineStyle.Dash };
            // The line always spans X 1 to 7, the full IR to LDFR axis, even when the patient has
            // fewer points.
            line.Points.Add(new DataPoint(1, intercept + slope));
            line.Points.Add(new DataPoint(7, intercept + slope * 7));
            return line;
        }

        public ChartViewModel(IGroupsService groupsService, IChartService chartService)
        {
            _groupsService = groupsService;
            _chartService = chartService;

            // Every instance, preview and copy alike, subscribes here, so one message redraws all
            // of them.
            Messenger.Default.Register<UpdateChartMessage>(this, message => UpdatePlot());
        }
    }
}
