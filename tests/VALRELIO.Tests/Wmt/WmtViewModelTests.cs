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
using Moq;
using Xunit;

namespace VALRELIO.Tests.Wmt
{
    [Collection("Database")]
    public class WmtViewModelTests : IDisposable
    {
        private readonly Mock<IWmtService> _service = new Mock<IWmtService>();
        private readonly List<WmtQ> _qs = new List<WmtQ> { WmtScoringTests.NewQ(1, "a"), WmtScoringTests.NewQ(2, "b") };
        private readonly WmtResult _result;
        private int _navigations;

        public WmtViewModelTests()
        {
            _service.Setup(s => s.FastMode).Returns(true);
            _service.Setup(s => s.GetQsSortedByQNum()).Returns(() => new ObservableCollection<WmtQ>(_qs));
            Locator.Register(() => _service.Object);
            _result = new WmtResult(new Patient(), new WmtLanguage(1, "English", true, new ObservableCollection<DummyName>()));
            WmtResultInstance.Instance.WmtResult = _result;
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
            var q1 = _qs[0];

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
            _service.Verify(s => s.UpdateEntity(_result), Times.Once);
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
            _service.Verify(s => s.UpdateEntity(_result), Times.Exactly(5));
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
                Assert.Equal(_qs, shown.Skip(1).Take(2));
                Assert.EndsWith("1_aT.png", shown[1].Target.CurrentImageUriString);
            }
        }
    }
}
