/*
 * Checks what the report and chart pages show by running their view models and services.
 * WmtResultInstance holds the shared current result that builders and report views read. The
 * report tests save a patient and results through one WmtService and load them through a second,
 * as the main window would. They then check which result the builder selects and what the
 * per-question view shows. The chart tests set a result and a ChartService, trigger a redraw
 * through a command, the messenger or UpdatePlot, and check the series against worked scores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Moq;
using OxyPlot;
using OxyPlot.Series;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.Services;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.Reports
{
    /// <summary>
    /// The report pages themselves (TextReport, PerQuestionReport, ChartReport) are FlowDocuments of
    /// WPF views, which Mono can't load; these tests run what the pages show.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class ReportsTests
    {
        /// <summary>
        /// One GroupsService serves every view model within a test, so groups selected through one
        /// are seen by the others.
        /// </summary>
        private readonly IGroupsService _groups = new GroupsService();

        public ReportsTests(DatabaseFixture db)
        {
            // As ViewModelLocator registers it; its own registrations stop at MainViewModel under Mono.
            Locator.Register(() => new GroupsViewModel(_groups));
        }

        [Fact]
        public void ReportBuilder_SelectsTheSharedResult_AndHandsOnTheCustomGroups()
        {
            IWmtService wmt = new WmtService();
            Patient patient = wmt.AddPatient(new Patient { FirstName = "Rep", LastName = "Text" });
            var result = wmt.AddResult(new WmtResult(patient, null)
            {
                IRScoreRatio = 0.95m, DRScoreRatio = 0.9m, MCScoreRatio = 0.65m, PAScoreRatio = 0.45m, IsMCCompleted = true
            });
            // A second result for the same patient means the builder has to pick the one shared as
            // current, not just the only one.
            wmt.AddResult(new WmtResult(patient, null) { IRScoreRatio = 1m });
            WmtResultInstance.Instance.WmtResult = result;
            // A separate service loads the patients first, so the builder works with that
            // context's objects rather than the ones just saved.
            IWmtService session = new WmtService();
            session.GetAllPatients();
            var vm = new ReportBuilderViewModel(session, _groups, null, null);

            vm.LoadedCommand.Execute(null);

            Assert.Equal(2, vm.TestResults.Count);
            WmtResult selected = vm.SelectedTestResult;
            Assert.Equal(result.Id, selected.Id);
            // The builder puts its own loaded object, which has the same Id, in place of the
            // shared result.
            Assert.Same(selected, WmtResultInstance.Instance.WmtResult);
            Assert.Equal(patient.FullName, vm.Patient.FullName);
            // The list drops its selection when its results are replaced.
            vm.SelectedTestResult = null;
            Assert.Same(selected, WmtResultInstance.Instance.WmtResult);

            // The custom pages take the groups shown as selected (CheckCommand also shows a message box).
            CompGroup group = vm.GroupsViewModel.Groups.Last();
            // Only the group marked as selected is handed on, and the service then holds exactly
            // that one.
            group.IsSelected = true;
            vm.GroupsViewModel.ShowSelectedCommand.Execute(null);
            Assert.Equal(new[] { group }, _groups.SelectedGroups);
        }

        [Fact]
        public void PerQuestionReport_HasEachAnswerAndTheIntrusions()
        {
            IWmtService wmt = new WmtService();
            Patient patient = wmt.AddPatient(new Patient { FirstName = "Per", LastName = "Question" });
            WmtQ q = wmt.GetQsSortedByQNum().First();
            var result = new WmtResult(patient, wmt.GetDefaultLanguage()) { IsFRCompleted = true, IsLDFRCompleted = true };
            // IRTarget holds the foil and PA holds arbitrary text, so the report must show a wrong
            // IR target and a PA answer that is not correct.
            result.Responses.Add(new WmtResponse(q) { IRPrompt = q.Prompt, IRTarget = q.Foil, MC = q.Target, PA = "x", FRPrompt = 1 });
            result.FRIntrusions.Add(new WmtFRIntrusion { Word = "CAT", Count = 2 });
            result.LDFRIntrusions.Add(new WmtLDFRIntrusion { Word = "HAT", Count = 1 });
            wmt.AddResult(result);
            WmtResultInstance.Instance.WmtResult = result;

            // The main window lists the patients through the same service before a report opens.
            IWmtService session = new WmtService();
            session.GetAllPatients();
            var builder = new PerQuestionReportBuilderViewModel(session, null, null);
            // The builder loads first and makes its selection; the report view then reads the same
            // object through the shared instance.
            builder.LoadedCommand.Execute(null);
            var view = new PerQuestionReportViewModel();
            view.LoadedCommand.Execute(null);

            WmtResult shown = view.TestResult;
            Assert.Same(builder.SelectedTestResult, shown);
            Assert.Equal(new[] { patient.FullName, "English" }, new[] { shown.Patient.FullName, shown.Language.FriendlyName });
            WmtResponse answer = shown.Responses.Single();
            Assert.Equal(q.QNum, answer.WmtQ.QNum);
            Assert.Equal(new object[] { WmtQItemType.Prompt, WmtQItemType.Foil, WmtQItemType.Target, false },
                new object[] { answer.IRPrompt.QItemType, answer.IRTarget.QItemType, answer.MC.QItemType, answer.PACorrect });
            Assert.Equal("CAT", shown.FRIntrusions.Single().Word);
            Assert.Equal(2, shown.FRIntrusions.Single().Count);
            Assert.Equal("HAT", shown.LDFRIntrusions.Single().Word);
            Assert.Equal(StringConstants.RedXImageUri, view.WrongImageUriString);
            Assert.True(builder.PrintCommand.CanExecute(null));
        }

        [Fact]
        public void ChartBuilder_BestFit_DrawsTheResultsZScoresAndTheGroups()
        {
            var chartService = new ChartService { ChartType = ChartType.ZScore, IsShowRegression = true };
            var chart = new ChartViewModel(_groups, chartService);
            var builder = new ChartBuilderViewModel(_groups, chartService, null, null);
            var result = new WmtResult(new Patient { FirstName = "Cha", LastName = "Rt" }, null) { IRScoreRatio = 0.9m, DRScoreRatio = 0.8m };
            WmtResultInstance.Instance.WmtResult = result;

            // Best fit is expected to fill ChartGroups with MaxGroupsPerBlock groups and to say in
            // the subtitle that they are the closest ones.
            builder.BestFitCommand.Execute(null);

            PlotModelEx model = chart.PlotModel;
            Assert.Equal(_groups.ChartDisplayNote, model.Subtitle);
            Assert.StartsWith("Groups shown are the closest", model.Subtitle);
            var series = model.Series.Cast<LineSeries>().ToList();
            Assert.Equal(new[] { result.Patient.FullName }.Concat(_groups.ChartGroups.Select(g => g.Name)).Concat(new[] { "Regression" }),
                series.Select(s => s.Title));
            Assert.Equal(GroupsService.MaxGroupsPerBlock, _groups.ChartGroups.Count);
            // Against the base group "Healthy adults": IR 99.5 (SD 1.5), DR 99 (SD 2).
            Assert.Equal(new[] { 1.0, 2.0 }, series[0].Points.Select(p => p.X));
            Assert.Equal(new[] { -6.333333, -9.5 }, series[0].Points.Select(p => Math.Round(p.Y, 6)));
            ((IPlotModel)model).Update(true);
        }

        [Fact]
        public void Chart_PercentBarsAndLines_GroupZScoresAgainstTheBase()
        {
            var group = new CompGroup { Name = "G" };
            group.Subtests.Add(new CompGroupSubtest { Subtest = WmtSubtestNames.IR, Score = 90m, StdDev = 5m });
            group.Subtests.Add(new CompGroupSubtest { Subtest = WmtSubtestNames.MC, Score = 70m, StdDev = 10m });
            var baseGroup = new CompGroup { Name = "B" };
            baseGroup.Subtests.Add(new CompGroupSubtest { Subtest = WmtSubtestNames.IR, Score = 80m, StdDev = 5m });
            // The mocked service holds one chart group and a base group with only an IR entry.
            var groups = new Mock<IGroupsService>();
            groups.Setup(g => g.ChartGroups).Returns(new List<CompGroup> { group });
            groups.Setup(g => g.BaseGroup).Returns(baseGroup);
            var chartService = new ChartService { ChartType = ChartType.Line };
            var chart = new ChartViewModel(groups.Object, chartService);
            WmtResultInstance.Instance.WmtResult = new WmtResult(new Patient(), null) { IRScoreRatio = 0.95m, MCScoreRatio = 0.6m };

            // The chart view model redraws when an UpdateChartMessage is sent.
            Messenger.Default.Send(new UpdateChartMessage());
            var lines = chart.PlotModel.Series.Cast<LineSeries>().ToList();
            Assert.Equal(2, lines.Count);
            // Score ratios become percentages at subtest positions 1 (IR) and 4 (MC): 0.95 gives
            // 95 and 0.6 gives 60; the group's own scores form the second line.
            Assert.Equal(new[] { new DataPoint(1, 95), new DataPoint(4, 60) }, lines[0].Points);
            Assert.Equal(new[] { new DataPoint(1, 90), new DataPoint(4, 70) }, lines[1].Points);

            chartService.ChartType = ChartType.Bar;
            chart.UpdatePlot();
            var bars = chart.PlotModel.Series.Cast<ColumnSeries>().ToList();
            Assert.Equal(new[] { 90.0, 70.0 }, bars[1].Items.Select(i => i.Value));
            Assert.Equal(new[] { 1, 4 }, bars[1].Items.Select(i => i.CategoryIndex));
            ((IPlotModel)chart.PlotModel).Update(true);

            chartService.ChartType = ChartType.ZScore;
            chart.UpdatePlot();
            lines = chart.PlotModel.Series.Cast<LineSeries>().ToList();
            // Only IR has a base entry, so each z-score line keeps one point: the result gives (95
            // − 80) / 5 = 3 and the group gives (90 − 80) / 5 = 2.
            Assert.Equal(new[] { new DataPoint(1, 3) }, lines[0].Points);
            Assert.Equal(new[] { new DataPoint(1, 2) }, lines[1].Points);
        }
    }

    public class PlotModelExTests
    {
        [Fact]
        public void PlotModelEx_MovesToAnotherView()
        {
            IPlotView first = new Mock<IPlotView>().Object, second = new Mock<IPlotView>().Object;
            IPlotModel model = new PlotModelEx();
            model.AttachPlotView(first);
            // The model is attached to a second view without being detached from the first, and it
            // must follow the newer view.
            model.AttachPlotView(second);
            Assert.Same(second, ((PlotModel)model).PlotView);
        }
    }
}
