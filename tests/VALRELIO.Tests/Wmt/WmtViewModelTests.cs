using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Tests.Contracts;
using WMT.Helpers;
using WMT.ViewModel;
using Xunit;

namespace VALRELIO.Tests.Wmt
{
    [Collection("Database")]
    public class WmtViewModelTests : IDisposable
    {
        private class WmtService : IWmtService
        {
            public List<WmtQ> Qs = new List<WmtQ>();
            public int Updates;
            public bool FastMode { get; set; } = true;
            public ObservableCollection<WmtQ> GetQsSortedByQNum() { return new ObservableCollection<WmtQ>(Qs); }
            public T UpdateEntity<T>(T entity) where T : class { Updates++; return entity; }
            public Language GetDefaultLanguage() { throw new NotImplementedException(); }
            public bool BackupDB() { throw new NotImplementedException(); }
            public WmtResult AddResult(WmtResult result) { throw new NotImplementedException(); }
            public WmtResult LoadSubtestScores(WmtResult result) { throw new NotImplementedException(); }
            public WmtResponse GetResponseByQ(WmtResult result, WmtQ q) { throw new NotImplementedException(); }
            public List<WmtQ> GetQsSortedList() { throw new NotImplementedException(); }
            public ObservableCollection<WmtQItem> GetQItemsSortedByMC(WmtQ q) { throw new NotImplementedException(); }
            public void AddResponse(WmtResponse resp) { throw new NotImplementedException(); }
            public ObservableCollection<Patient> GetAllPatients() { throw new NotImplementedException(); }
            public void SetCurrentPatient(Patient patient) { throw new NotImplementedException(); }
            public Patient GetCurrentPatient() { throw new NotImplementedException(); }
            public Patient AddPatient(Patient patient) { throw new NotImplementedException(); }
            public Patient GetPreviouslySelectedPatient() { throw new NotImplementedException(); }
            public Patient RevertToPreviouslySelectedPatient() { throw new NotImplementedException(); }
            public Patient GetPatientFromDB(Patient patient) { throw new NotImplementedException(); }
            public ObservableCollection<Diagnosis> GetAllDiagnosesSortedById() { throw new NotImplementedException(); }
            public ObservableCollection<DummyName> GetDummyNames(Language language) { throw new NotImplementedException(); }
            public List<WmtResult> GetWmtResultsByPatient(Patient patient) { throw new NotImplementedException(); }
            public Patient DeletePatient(Patient pat) { throw new NotImplementedException(); }
            public int SaveChanges() { throw new NotImplementedException(); }
            public DummyName FindDummyName(DummyName dummyName) { throw new NotImplementedException(); }
            public DummyName AddDummyName(DummyName dummyName) { throw new NotImplementedException(); }
            public DummyName RemoveDummyName(DummyName dummyName) { throw new NotImplementedException(); }
            public ObservableCollection<Language> GetAllLanguages() { throw new NotImplementedException(); }
            public Language SetDefaultLanguage(Language defaultLanguage) { throw new NotImplementedException(); }
        }

        private readonly WmtService _service = new WmtService();
        private readonly WmtResult _result;
        private int _navigations;

        public WmtViewModelTests()
        {
            Locator.Register<IWmtService>(() => _service);
            _result = new WmtResult(new Patient(), new WmtLanguage(1, "English", true, new ObservableCollection<DummyName>()));
            WmtResultInstance.Instance.WmtResult = _result;
            _service.Qs.Add(WmtScoringTests.NewQ(1, "a"));
            _service.Qs.Add(WmtScoringTests.NewQ(2, "b"));
            Messenger.Default.Register<NavigateSubtestMessage>(this, m => _navigations++);
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// Answers every trial with the word on the left and says whether each answer was right.
        /// </summary>
        private static List<bool?> AnswerLeft(IRDRViewModel vm, int trials)
        {
            var feedback = new List<bool?>();
            for (var i = 0; i < trials; i++)
            {
                vm.LoadNextCommand.Execute(null);
                vm.SaveResponseCommand.Execute(vm.LeftWord);
                feedback.Add(vm.IsResponseCorrect);
            }
            vm.LoadNextCommand.Execute(null);
            return feedback;
        }

        [Fact]
        public void IRDR_RecordsIRThenDRAnswersAndTimes_SavesAndMovesOn()
        {
            var vm = new IRDRViewModel();
            var q1 = _service.Qs[0];

            vm.LoadNextCommand.Execute(null);
            Assert.Same(q1.Prompt, vm.LeftWord);
            Assert.Same(q1.Foil, vm.RightWord);
            vm.SaveResponseCommand.Execute(vm.LeftWord);
            vm.LoadNextCommand.Execute(null);
            Assert.Same(q1.TFoil, vm.LeftWord);
            Assert.Same(q1.Target, vm.RightWord);
            vm.SaveResponseCommand.Execute(vm.LeftWord);
            Assert.False(vm.IsResponseCorrect);
            // Prompts are on the left (right answers), targets on the right (wrong answers).
            Assert.Equal(new bool?[] { true, false }, AnswerLeft(vm, 2));

            Assert.True(_result.IsIRCompleted);
            Assert.Equal(WmtSubtestNames.DR, _result.NextSubtest);
            Assert.Equal(1, _service.Updates);
            Assert.Equal(1, _navigations);
            var r1 = _result.Responses.Single(r => r.WmtQ == q1);
            Assert.Same(q1.Prompt, r1.IRPrompt);
            Assert.Same(q1.TFoil, r1.IRTarget);
            Assert.NotNull(r1.IRPromptRT);
            Assert.NotNull(r1.IRTargetRT);
            Assert.Equal(1, r1.IRScoreCount);

            // The same instance runs DR next, against the delayed foils.
            vm.LoadNextCommand.Execute(null);
            Assert.Same(q1.DFoil, vm.RightWord);
            vm.SaveResponseCommand.Execute(vm.RightWord);
            Assert.False(vm.IsResponseCorrect);
            AnswerLeft(vm, 3);

            Assert.True(_result.IsDRCompleted);
            Assert.Equal(WmtSubtestNames.MC, _result.NextSubtest);
            Assert.Equal(2, _navigations);
            Assert.Same(q1.DFoil, r1.DRPrompt);
            Assert.Same(q1.DTFoil, r1.DRTarget);
            Assert.NotNull(r1.DRTargetRT);
            Assert.Same(q1.Prompt, r1.IRPrompt);
            Assert.Equal(2, _result.Responses.Count);
        }

        [Fact]
        public void InstructionScreens_MarkTheirSubtestToResumeAt_AndAllButIRSaveIt()
        {
            var screens = new Dictionary<InstructionsViewModel, WmtSubtestNames>
            {
                { new IRInstructionsViewModel(), WmtSubtestNames.IR }, { new DRInstructionsViewModel(), WmtSubtestNames.DR },
                { new MCInstructionsViewModel(), WmtSubtestNames.MC }, { new PAInstructionsViewModel(), WmtSubtestNames.PA },
                { new FRInstructionsViewModel(), WmtSubtestNames.FR }, { new LDFRInstructionsViewModel(), WmtSubtestNames.LDFR }
            };
            foreach (var screen in screens)
            {
                screen.Key.SetNextSubtestCommand.Execute(null);
                Assert.Equal(screen.Value, _result.NextSubtest);
            }
            Assert.Equal(5, _service.Updates);
        }

        [Fact]
        public void ViewModelLocator_InsideTheProgram_KeepsItsNavigationService()
        {
            var hostNavigation = new FrameNavigationService();
            Locator.Register<IFrameNavigationService>(() => hostNavigation);

            new ViewModelLocator();
            ViewModelLocator.Cleanup();
            new ViewModelLocator();

            Assert.Same(hostNavigation, ServiceLocator.Current.GetInstance<IFrameNavigationService>());
            Assert.True(SimpleIoc.Default.IsRegistered<MainViewModel>());
        }

        [Fact]
        public void ListPresentation_ShowsPairsBetweenBlanks_AndStartsOverForTheSecondRun()
        {
            var vm = new ListPresentationViewModel();

            for (var run = 1; run <= 2; run++)
            {
                var shown = new List<WmtQ>();
                for (var i = 0; i < 4; i++)
                {
                    vm.LoadNextCommand.Execute(null);
                    shown.Add(vm.SelectedQ);
                }
                Assert.Equal(run - 1, _navigations);
                vm.LoadNextCommand.Execute(null);

                Assert.Equal(run, _navigations);
                Assert.Same(shown[0], shown[3]);
                Assert.EndsWith("BlankListPresImage.png", shown[0].Prompt.CurrentImageUriString);
                Assert.Equal(_service.Qs, shown.Skip(1).Take(2));
                Assert.EndsWith("1_aT.png", shown[1].Target.CurrentImageUriString);
            }
        }
    }
}
