using System;
using System.Windows.Threading;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.Resources;
using VALRELIO.Tests.Contracts;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.App
{
    /// <summary>
    /// Under Mono the locator's SimpleIoc can't reflect over classes whose methods name WPF types, so
    /// the main view model is built with the one service the locator registers for IWmtService.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class MainWindowPatientListTests
    {
        public MainWindowPatientListTests(DatabaseFixture db)
        {
        }

        [Fact]
        public void MainViewModel_ListsThePatientsOfTheDatabase()
        {
            IWmtService service = new WmtService();
            service.AddPatient(new Patient { FirstName = "Loc", LastName = "Ator" });

            var main = new MainViewModel(service, null, null, null);
            main.RefreshPatients();

            Assert.Contains(main.Patients, p => p.LastName == "Ator" && p.FirstName == "Loc");
            Assert.Equal("Ator", main.SelectedPatient.LastName);
        }
    }

    /// <summary>
    /// The main window's Countdown and Timing Info windows; in the database collection, whose tests
    /// also set the shared result.
    /// </summary>
    [Collection("Database")]
    public class MainWindowToolsTests
    {
        /// <summary>
        /// Runs this thread's dispatcher, whose timer the countdown uses, for the given time.
        /// </summary>
        private static void RunDispatcher(TimeSpan time)
        {
            var frame = new DispatcherFrame();
            var stop = new DispatcherTimer { Interval = time };
            stop.Tick += (s, e) => { stop.Stop(); frame.Continue = false; };
            stop.Start();
            Dispatcher.PushFrame(frame);
        }

        [Fact]
        public void Countdown_CountsDownFromItsStart_AndStops()
        {
            var vm = new CountdownViewModel();
            vm.StartCommand.Execute(null);
            Assert.Equal(TimeSpan.FromMinutes(30), vm.TimeRemaining);

            RunDispatcher(TimeSpan.FromSeconds(2.5));
            TimeSpan left = vm.TimeRemaining;
            Assert.InRange(left, TimeSpan.FromMinutes(30) - TimeSpan.FromSeconds(2), TimeSpan.FromMinutes(30) - TimeSpan.FromSeconds(1));

            vm.StopCommand.Execute(null);
            RunDispatcher(TimeSpan.FromSeconds(1.5));
            Assert.Equal(left, vm.TimeRemaining);
        }

        [Fact]
        public void TimingInfo_ShowsTheAveragesOfTheScoredResult()
        {
            WmtQ q1 = WmtScoringTests.NewQ(1, "a"), q2 = WmtScoringTests.NewQ(2, "b");
            var result = new WmtResult(new Patient(), null) { IsIRCompleted = true, IsDRCompleted = true, IsMCCompleted = true };
            result.Responses.Add(new WmtResponse(q1) { IRPromptRT = 1000, IRTargetRT = 2000, DRPromptRT = 4000, DRTargetRT = 4000, MCRT = 1500 });
            result.Responses.Add(new WmtResponse(q2) { IRPromptRT = 1000, IRTargetRT = 2000, MCRT = 500 });
            result.CalculateScore();
            WmtResultInstance.Instance.WmtResult = result;

            var vm = new TimingInfoViewModel();
            vm.LoadedCommand.Execute(null);

            // IR 6 s over four trials, DR 8 s over four (two missing), MC 2 s over two.
            Assert.Equal(string.Format(ValrelioResources.TimingInfoFormatString, 1.5, 2.0, 1.0), vm.TimingInfo);
        }
    }
}
