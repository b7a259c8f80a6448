/*
 * Tests of OralWmtViewModel, the screen where oral WMT scores are typed in, run without its OK
 * command's message box. Loaded builds the view model with the given service and a null second
 * argument, runs its Loaded command and then writes the given scores into the rows from the first
 * one on. The tests then call SetNextSubtest, Validate and SaveResult directly. The first class
 * uses a Moq service and checks row order, the resume point and the validation messages. The
 * second class saves through a real WmtService and reads the result back through a fresh one.
 */
using System;
using System.Linq;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.ViewModel;
using Moq;
using Xunit;

namespace VALRELIO.Tests.ViewModel
{
    /// <summary>
    /// The OK command runs Validate and then SaveResult; it also holds the error message box,
    /// whose WPF types Mono cannot load, so the tests call the two steps.
    /// </summary>
    public class VmOralWmtTests
    {
        /// <summary>
        /// scores[i] goes to row i, so giving more scores than there are rows throws. Rows past the
        /// last given score keep what LoadedCommand left in them.
        /// </summary>
        internal static OralWmtViewModel Loaded(IWmtService service, params decimal?[] scores)
        {
            var vm = new OralWmtViewModel(service, null);
            vm.LoadedCommand.Execute(null);
            for (int i = 0; i < scores.Length; i++)
            {
                vm.OralSubtestScores[i].Score = scores[i];
            }
            return vm;
        }

        [Fact]
        public void Rows_FollowTheSubtestOrder_AndNextSubtestResumesAfterTheLastScore()
        {
            // One result is shared by both SetNextSubtest calls, so the second call writes over
            // what the first set.
            var result = new WmtResult(null, null);
            OralWmtViewModel vm = Loaded(new Mock<IWmtService>().Object, 95m);
            Assert.Equal(new[] { WmtSubtestNames.IR, WmtSubtestNames.DR, WmtSubtestNames.CNS, WmtSubtestNames.MC,
                                 WmtSubtestNames.PA, WmtSubtestNames.FR, WmtSubtestNames.LDFR },
                vm.OralSubtestScores.Select(o => o.Subtest.SubtestName).ToArray());
            // With only IR scored (95), the result resumes at DR: IR is marked done and DR is not.
            vm.SetNextSubtest(result);
            Assert.Equal(WmtSubtestNames.DR, result.NextSubtest);
            Assert.True(result.IsIRCompleted);
            Assert.False(result.IsDRCompleted);

            // Three scores fill IR, DR and CNS, and the resume point is MC, the fourth row.
            Loaded(new Mock<IWmtService>().Object, 95m, 90m, 90m).SetNextSubtest(result);
            Assert.Equal(WmtSubtestNames.MC, result.NextSubtest);
            Assert.True(result.IsDRCompleted);
            Assert.False(result.IsMCCompleted);
        }

        [Fact]
        public void Validate_ReportsMissingOrderAndImpossibleScores()
        {
            IWmtService service = new Mock<IWmtService>().Object;
            // With no score at all, the only message is MissingIR.
            Assert.Equal(new[] { OralWmtViewModel.MissingIR }, Loaded(service).Validate());
            // IR and CNS scored with DR left empty gives MustHaveDR and nothing else.
            Assert.Equal(new[] { OralWmtViewModel.MustHaveDR }, Loaded(service, 95m, null, 90m).Validate());
            // IR and DR without CNS gives MustHaveCNS.
            Assert.Equal(new[] { OralWmtViewModel.MustHaveCNS }, Loaded(service, 95m, 90m).Validate());
            // MC left empty while PA is scored gives MissingBeforePA.
            Assert.Equal(new[] { OralWmtViewModel.MissingBeforePA }, Loaded(service, 95m, 90m, 90m, null, 70m).Validate());

            // IR moves in steps of 2.5 and MC in steps of 5.
            OralWmtViewModel vm = Loaded(service, 96m, 90m, 90m, 92.5m, 101m);
            // 96 is no multiple of 2.5 and 92.5 no multiple of 5, so IR and MC each give the
            // subtest's full name followed by ImpossibleScore. 101 in the PA row gives
            // ScoreIsOutOfRange followed by the subtest. DR and CNS at 90 pass, and the messages
            // come in row order.
            Assert.Equal(new[]
            {
                vm.OralSubtestScores[0].Subtest.FullSubtestName + OralSubtestScore.ImpossibleScore,
                vm.OralSubtestScores[3].Subtest.FullSubtestName + OralSubtestScore.ImpossibleScore,
                OralSubtestScore.ScoreIsOutOfRange + vm.OralSubtestScores[4].Subtest
            }, vm.Validate());

            // IR alone at 95 passes the score checks, so the date is the only thing under test
            // here: no month and 31 April each give InvalidDate.
            vm = Loaded(service, 95m);
            vm.SelectedMonth = Month.NoSelection;
            Assert.Equal(new[] { OralWmtViewModel.InvalidDate }, vm.Validate());
            vm.SelectedMonth = Month.Apr;
            vm.SelectedDay = 31;
            Assert.Equal(new[] { OralWmtViewModel.InvalidDate }, vm.Validate());
        }
    }

    /// <summary>
    /// The constructor takes the collection's DatabaseFixture, so xUnit creates it before these
    /// tests run. The body needs nothing from it.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class VmOralWmtDatabaseTests
    {
        public VmOralWmtDatabaseTests(DatabaseFixture db)
        {
        }

        [Fact]
        public void ValidScores_AreSavedInTheDatabase()
        {
            IWmtService service = new WmtService();
            // Ann is added through the same service the view model gets. The Same assert below
            // shows that the view model takes this very object as its Patient.
            Patient patient = service.AddPatient(new Patient { FirstName = "Ann", LastName = "Smith" });

            // Rows: IR, DR, CNS, MC, PA, FR, LDFR.
            OralWmtViewModel vm = VmOralWmtTests.Loaded(service, 95m, 92.5m, 90m, 85m, 70m, 50m, 47.5m);
            Assert.Same(patient, vm.Patient);
            Assert.Empty(vm.Validate());
            vm.SaveResult();

            // A second WmtService reads the result, so the values come from the database and not
            // from anything the first service holds. Each score is stored divided by 100, for
            // example 92.5 becomes 0.925. With all seven rows scored, NextSubtest is Finished and
            // the test date is today.
            WmtResult saved = ((IWmtService)new WmtService()).GetWmtResultsByPatient(patient).Single();
            Assert.Equal(new decimal?[] { 0.95m, 0.925m, 0.9m, 0.85m, 0.7m, 0.5m, 0.475m },
                new[] { saved.IRScoreRatio, saved.DRScoreRatio, saved.CNSScoreRatio, saved.MCScoreRatio,
                        saved.PAScoreRatio, saved.FRScoreRatio, saved.LDFRScoreRatio });
            Assert.True(saved.IsIRCompleted && saved.IsDRCompleted && saved.IsMCCompleted && saved.IsPACompleted
                        && saved.IsFRCompleted && saved.IsLDFRCompleted);
            Assert.Equal(WmtSubtestNames.Finished, saved.NextSubtest);
            Assert.Equal(DateTime.Today, saved.TestDate);
            Assert.True(saved.PassEasySubtests);
        }
    }
}
