/*
 * Tests of the WMT plug-in's view models against a Moq IWmtService registered in SimpleIoc through
 * the Locator helper. The constructor sets the mock to fast mode with two questions, puts a fresh
 * WmtResult into WmtResultInstance and counts NavigateSubtestMessages sent through MVVM Light's
 * Messenger. Dispose unregisters the counter so that one test's messages are not counted in
 * another. Being in the Database collection keeps these tests from running alongside the database
 * tests, which use the same static locator, result instance and messenger.
 */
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
        /// <summary>
        /// The two questions that every view model in these tests gets, numbered 1 and 2.
        /// </summary>
        private readonly List<WmtQ> _qs = new List<WmtQ> { WmtScoringTests.NewQ(1, "a"), WmtScoringTests.NewQ(2, "b") };
        private readonly WmtResult _result;
        /// <summary>
        /// Count of NavigateSubtestMessages received during the current test.
        /// </summary>
        private int _navigations;

        public WmtViewModelTests()
        {
            _service.Setup(s => s.FastMode).Returns(true);
            // Returns is given a lambda, so each call builds a new collection over the same two
            // WmtQ objects. A view model that changes its collection leaves _qs as it is.
            _service.Setup(s => s.GetQsSortedByQNum()).Returns(() => new ObservableCollection<WmtQ>(_qs));
            // xUnit creates a new instance of the class for each test, so every test registers its
            // own mock in place of the last one.
            Locator.Register(() => _service.Object);
            _result = new WmtResult(new Patient(), new WmtLanguage(1, "English", true, new ObservableCollection<DummyName>()));
            WmtResultInstance.Instance.WmtResult = _result;
            // Each message sent raises the count by one.
            Messenger.Default.Register<NavigateSubtestMessage>(this, m => _navigations++);
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
        }

        [Fact]
        public void InstructionScreens_MarkTheirSubtestToResumeAt_AndAllButIRSaveIt()
        {
            // Each of the six screens sets NextSubtest to its own subtest, checked right after its
            // command runs.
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
            // Six commands but five saves: the IR screen alone doesn't call UpdateEntity.
            _service.Verify(s => s.UpdateEntity(_result), Times.Exactly(5));
        }

        [Fact]
        public void DummyNames_ForALanguageWithoutNames_LoadsWithAnEmptyImage()
        {
            // A language with no dummy names gives an empty string as the image, not null.
            _service.Setup(s => s.GetDummyNames(_result.Language)).Returns(new ObservableCollection<DummyName>());
            var vm = new DummyNamesViewModel();

            vm.LoadedCommand.Execute(null);

            Assert.Equal(string.Empty, vm.ImageUriString);
        }

        [Fact]
        public void ViewModelLocator_InsideTheProgram_KeepsItsNavigationService()
        {
            // The host's navigation service is registered before the plug-in's locator is built.
            // It must still be the registered one after Cleanup and a second ViewModelLocator,
            // which also registers the plug-in's MainViewModel.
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

            // Each run shows four frames: a blank, question 1, question 2 and the blank again. The
            // fifth LoadNext sends one navigation, so the count equals the run number. The second
            // run starts over from the blank.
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
                // The first and last frames are the same blank object, whose prompt image is
                // BlankListPresImage.png.
                Assert.Same(shown[0], shown[3]);
                Assert.EndsWith("BlankListPresImage.png", shown[0].Prompt.CurrentImageUriString);
                Assert.Equal(_qs, shown.Skip(1).Take(2));
                // Question 1's target image file name ends in 1_aT.png.
                Assert.EndsWith("1_aT.png", shown[1].Target.CurrentImageUriString);
            }
        }
    }
}
