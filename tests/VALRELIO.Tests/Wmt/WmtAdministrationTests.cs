using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using WMT.Helpers;
using WMT.ViewModel;
using Xunit;

namespace VALRELIO.Tests.Wmt
{
    /// <summary>
    /// The plug-in's screens in their order, on a result in the database, as the program hands it
    /// over. MC, FR/LDFR, the password screens and the plug-in's MainViewModel hold WPF types
    /// (Color, MouseButtonEventArgs, PasswordBox) that Mono cannot load, so they are left out here.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class WmtAdministrationTests : IDisposable
    {
        private int _navigations;

        public WmtAdministrationTests(DatabaseFixture db)
        {
            Messenger.Default.Register<NavigateSubtestMessage>(this, m => _navigations++);
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// As the program leaves things for the plug-in: its service registered, the result in
        /// WmtResultInstance (FastMode: no checkpoints and no sounds).
        /// </summary>
        private static WmtResult HandOver(IWmtService service, WmtResult result)
        {
            service.FastMode = true;
            Locator.Register(() => service);
            WmtResultInstance.Instance.WmtResult = result;
            return result;
        }

        /// <summary>
        /// Runs IR or DR, answering each trial right except the prompt trials of the given questions.
        /// Each trial shows the prompt against its foil or the target against its target foil (the
        /// delayed foils in DR), on the side the question gives.
        /// </summary>
        private void RecognitionRun(IRDRViewModel vm, bool isDR, params int[] wrongPrompts)
        {
            int before = _navigations;
            for (int i = 0; i < 100 && _navigations == before; i++)
            {
                vm.LoadNextCommand.Execute(null);
                if (_navigations > before)
                    break;
                WmtQ q = vm.SelectedQ;
                bool isPrompt = vm.LeftWord == q.Prompt || vm.RightWord == q.Prompt;
                WmtQItem right = isPrompt ? q.Prompt : q.Target;
                WmtQItem foil = isPrompt ? (isDR ? q.DFoil : q.Foil) : (isDR ? q.DTFoil : q.TFoil);
                bool isLeft = isPrompt ? q.IsPromptLeft : q.IsTargetLeft;
                Assert.Equal(isLeft ? new[] { right, foil } : new[] { foil, right }, new[] { vm.LeftWord, vm.RightWord });
                bool wrong = isPrompt && wrongPrompts.Contains(q.QNum);
                vm.SaveResponseCommand.Execute(wrong ? foil : right);
                Assert.Equal(!wrong, vm.IsResponseCorrect);
            }
        }

        [Fact]
        public void WholeTest_LeftAfterIRAndResumed_IsSavedAndScoresItsAnswers()
        {
            IWmtService first = new WmtService();
            Patient patient = first.AddPatient(new Patient { FirstName = "Ida", LastName = "Plugin" + Guid.NewGuid() });
            WmtResult result = HandOver(first, first.AddResult(new WmtResult(patient, first.GetDefaultLanguage())));

            new DummyNamesViewModel().OpenListPresentationCommand.Execute(null);
            var list = new ListPresentationViewModel();
            for (int i = 0; i < 2 * 23; i++)
                list.LoadNextCommand.Execute(null);
            new IRInstructionsViewModel().SetNextSubtestCommand.Execute(null);
            RecognitionRun(new IRDRViewModel(), false, 1);
            Assert.Equal(4, _navigations);

            // Started again from the main window, as after a restart: the unfinished result is
            // loaded with its answers and fresh screens take it.
            IWmtService second = new WmtService();
            result = HandOver(second, second.LoadSubtestScores(second.GetWmtResultsByPatient(patient).Single()));
            Assert.Equal(WmtSubtestNames.DR, result.NextSubtest);
            new DRInstructionsViewModel().SetNextSubtestCommand.Execute(null);
            RecognitionRun(new IRDRViewModel(), true, 2, 3);
            new MCInstructionsViewModel().SetNextSubtestCommand.Execute(null);
            new PAInstructionsViewModel().SetNextSubtestCommand.Execute(null);

            // PA: question 2 said wrong, question 3 right in other letters; Previous keeps what was
            // saved and shows it again.
            var pa = new PAViewModel();
            pa.CorrectCommand.Execute(null);
            pa.IncorrectCommand.Execute(null);
            Assert.True(pa.EnableActualResponse);
            pa.NextCommand.Execute("wrong");
            pa.PreviousCommand.Execute(string.Empty);
            Assert.Equal(2, pa.SelectedQ.QNum);
            Assert.Equal("wrong", pa.CurrentResponse.PA);
            pa.NextCommand.Execute(pa.CurrentResponse.PA);
            pa.NextCommand.Execute(pa.SelectedQ.Target.Item.ToLower());
            while (pa.SelectedQIndex < pa.WmtQs.Count - 1)
                pa.CorrectCommand.Execute(null);
            Assert.Equal(5, _navigations);
            pa.CorrectCommand.Execute(null);
            Assert.Equal(6, _navigations);
            new FRInstructionsViewModel().SetNextSubtestCommand.Execute(null);

            IWmtService third = new WmtService();
            WmtResult saved = third.LoadSubtestScores(third.GetWmtResultsByPatient(patient).Single());
            Assert.Equal(WmtSubtestNames.FR, saved.NextSubtest);
            Assert.True(saved.IsIRCompleted && saved.IsDRCompleted && saved.IsPACompleted);
            Assert.Equal(20, saved.Responses.Count);
            Assert.All(saved.Responses, r => Assert.True(r.IRPromptRT.HasValue && r.IRTargetRT.HasValue && r.DRPromptRT.HasValue && r.DRTargetRT.HasValue));

            // Scored as FR's end scores it (MC, FR and LDFR can't be given under Mono).
            saved.CalculateScore();
            Assert.Equal(new decimal?[] { 39m / 40, 38m / 40, 19m / 20, null },
                new[] { saved.IRScoreRatio, saved.DRScoreRatio, saved.PAScoreRatio, saved.MCScoreRatio });
            Assert.NotNull(saved.DRAvgRT);
        }
    }
}
