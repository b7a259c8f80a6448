/*
 * Builds a report for one selected test result by putting comparison groups onto report pages, and
 * offers print and preview commands. The bound option properties hold which page sets to include
 * and which age range to use, and several setters pass their values on to the shared groups
 * service, which CreateReport reads along with the private fields. LoadedCommand reloads the
 * patient's results and selects the current shared result. Print and Preview depend on that,
 * because CreateReport uses the selected result without a null check. Either command then rebuilds
 * the whole report through CreateReport.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Model;
using VALRELIO.Services;
using VALRELIO.View;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;

namespace VALRELIO.ViewModel
{
    public class ReportBuilderViewModel : ReportBuilderViewModelBase
    {
        /// <summary>
        /// One logger for the class, named after the declaring type; only the preview failure path
        /// writes to it.
        /// </summary>
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IGroupsService _groupsService;
        /// <summary>
        /// Credit text passed only with the weighted-average best-fit page; no other page gets a
        /// credit line.
        /// </summary>
        private const string WEIGHTED_AVG_CREDIT = "Statistical methods copyright Dr. Jane Sample 2007, used by permission.";

        /// <summary>
        /// Replaced with a new TextReport on every CreateReport call, so it always holds the most
        /// recently built report.
        /// </summary>
        public TextReport Report;
        
        #region GroupsViewModel property
        public const string GroupsViewModelPropertyName = "GroupsViewModel";

        /// <summary>
        /// Taken from the service locator when the object is created, so this is whatever instance
        /// the locator returns at that moment; LoadedCommand writes IsChartGroups on it.
        /// </summary>
        private GroupsViewModel _groupsViewModel = ServiceLocator.Current.GetInstance<GroupsViewModel>();

        /// <summary>
        /// Sets and gets the GroupsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public GroupsViewModel GroupsViewModel
        {
            get
            {
                return _groupsViewModel;
            }

            set
            {
                Set(() => GroupsViewModel, ref _groupsViewModel, value);
            }
        }
        #endregion

        #region IsClosestMatches property
        public const string IsClosestMatchesPropertyName = "IsClosestMatches";

        private bool _isClosestMatches = true;

        /// <summary>
        /// Sets and gets the IsClosestMatches property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsClosestMatches
        {
            get
            {
                return _isClosestMatches;
            }

            set
            {
                Set(() => IsClosestMatches, ref _isClosestMatches, value);
                // Runs even when Set sees no change, so the service flag is rewritten with the
                // current value on every assignment.
                _groupsService.CompareClosestMatches = _isClosestMatches;
            }
        }
        #endregion

        #region AgeRange property
        public const string AgeRangePropertyName = "AgeRange";

        private AgeRanges _ageRange;

        /// <summary>
        /// Sets and gets the AgeRange property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public AgeRanges AgeRange
        {
            get
            {
                return _ageRange;
            }

            set
            {
                Set(() => AgeRange, ref _ageRange, value);

                // Only the flag that becomes true writes to the service, because the flag setters
                // ignore false. For example, Children sets IsAdults false (no service write) and
                // then IsChildren true, which sets SelectedAgeRange to Children.
                switch (_ageRange)
                {
                    case AgeRanges.Adults:
                        IsAdults = true;
                        IsChildren = false;
                        IsBoth = false;
                        break;
                    case AgeRanges.Children:
                        IsAdults = false;
                        IsChildren = true;
                        IsBoth = false;
                        break;
                    case AgeRanges.Both:
                        IsAdults = false;
                        IsChildren = false;
                        IsBoth = true;
                        break;
                    // Any value outside the three named cases falls back to the Adults selection.
                    default:
                        IsAdults = true;
                        IsChildren = false;
                        IsBoth = false;
                        break;
                }
            }
        }
        #endregion AgeRange property

        #region IsAdults property
        public const string IsAdultsPropertyName = "IsAdults";

        private bool _isAdults = true;

        /// <summary>
        /// Sets and gets the IsAdults property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsAdults
        {
            get
            {
                return _isAdults;
            }

            set
            {
                Set(() => IsAdults, ref _isAdults, value);
                // A false value never touches the service, so clearing this flag alone keeps the
                // previous SelectedAgeRange. The service only changes when another flag is set
                // true.
                if (_isAdults)
                {
                    _groupsService.SelectedAgeRange = AgeRanges.Adults;
                }
            }
        }
        #endregion

        #region IsChildren property
        public const string IsChildrenPropertyName = "IsChildren";

        private bool _isChildren = false;

        /// <summary>
        /// Sets and gets the IsChildren property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsChildren
        {
            get
            {
                return _isChildren;
            }

            set
            {
                Set(() => IsChildren, ref _isChildren, value);
                if (_isChildren)
                {
                    _groupsService.SelectedAgeRange = AgeRanges.Children;
                }
            }
        }
        #endregion

        #region IsBoth property
        public const string IsBothPropertyName = "IsBoth";

        private bool _isBoth = false;

        /// <summary>
        /// Sets and gets the IsBoth property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsBoth
        {
            get
            {
                return _isBoth;
            }

            set
            {
                Set(() => IsBoth, ref _isBoth, value);
                if (_isBoth)
                {
                    _groupsService.SelectedAgeRange = AgeRanges.Both;
                }
            }
        }
        #endregion

        #region IsStandardGroups property
        public const string IsStandardGroupsPropertyName = "IsStandardGroups";

        private bool _isStandardGroups = true;

        /// <summary>
        /// Sets and gets the IsStandardGroups property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsStandardGroups
        {
            get
            {
                return _isStandardGroups;
            }

            set
            {
                Set(() => IsStandardGroups, ref _isStandardGroups, value);
            }
        }
        #endregion

        #region IsCustomSelections property
        public const string IsCustomSelectionsPropertyName = "IsCustomSelections";

        private bool _isCustomSelections = false;

        /// <summary>
        /// Sets and gets the IsCustomSelections property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsCustomSelections
        {
            get
            {
                return _isCustomSelections;
            }

            set
            {
                Set(() => IsCustomSelections, ref _isCustomSelections, value);
            }
        }
        #endregion

        public ReportBuilderViewModel(IWmtService wmtService, IGroupsService groupsService, 
                                      IXpsService xpsService, IValrelioDialogService dialogService) : 
                                      base(wmtService, dialogService, xpsService)
        {
            // Design-time sample ratios used only in the Blend branch below.
            const int HIGH_ACTIVITY_IR = 90;
            const int HIGH_ACTIVITY_DR = 90;
            const int HIGH_ACTIVITY_CNS = 85;
            const int HIGH_ACTIVITY_MC = 80;
            const int HIGH_ACTIVITY_PA = 65;
            const int HIGH_ACTIVITY_FR = 40;

            _groupsService = groupsService;
            if (IsInDesignMode)
            {
                // Code runs in Blend --> create design time data.
                TestResults = new ObservableCollection<WmtResult>
                {
                    new WmtResult(null, null)
                    {
                        TestDate = DateTime.Now,
                        IRScoreRatio = HIGH_ACTIVITY_IR,
                        DRScoreRatio = HIGH_ACTIVITY_DR,
                        CNSScoreRatio = HIGH_ACTIVITY_CNS,
                        MCScoreRatio = HIGH_ACTIVITY_MC,
                        PAScoreRatio = HIGH_ACTIVITY_PA,
                        FRScoreRatio = HIGH_ACTIVITY_FR
                    },
                    new WmtResult(null, null)
                    {
                        TestDate = new DateTime(2005,1,1),
                        IRScoreRatio = HIGH_ACTIVITY_IR,
                        DRScoreRatio = HIGH_ACTIVITY_DR,
                        CNSScoreRatio = HIGH_ACTIVITY_CNS,
                        MCScoreRatio = HIGH_ACTIVITY_MC,
                        PAScoreRatio = HIGH_ACTIVITY_PA,
                        FRScoreRatio = HIGH_ACTIVITY_FR
                    }
                };


                // Goes through the base setter, so in design mode the first sample also becomes
                // the shared WmtResultInstance result.
                SelectedTestResult = TestResults[0];
            }
        }

        private FlowDocument CreateReport()
        {
            // Needs a non-null selected result, which LoadedCommand or the design-time branch
            // supplies.
            Report = new TextReport(_selectedTestResult);

            // The best-fit pages are nested. MC and PA appear only if MC is completed, and FR,
            // LDFR and the weighted-average page appear only if MC and FR are both completed. So a
            // result with FR completed but MC not completed gets only the IR, DR and CNS page.
            if (_isClosestMatches)
            {
                Report.AddReportPage("Comparative Groups - Best Fit (IR,DR, and CNS)",
                                    _groupsService.GetBestFitByEffort(_selectedTestResult, _groupsService.SelectedAgeRange), false);

                if (_selectedTestResult.IsMCCompleted)
                {
                    Report.AddReportPage("Comparative Groups - Best Fit (MC and PA)", 
                        _groupsService.GetBestFitByEasyMem(_selectedTestResult, _groupsService.SelectedAgeRange), false);

                    if (_selectedTestResult.IsFRCompleted)
                    {
                        Report.AddReportPage("Comparative Groups - Best Fit (FR and LDFR)", 
                            _groupsService.GetBestFitByHardMem(_selectedTestResult, _groupsService.SelectedAgeRange), false);

                        // The only best-fit page built with the true flag, and the only page given
                        // the credit text.
                        Report.AddReportPage("Comparative Groups - Best Fit (Weighted Average)",
                            _groupsService.GetBestFitByWeightedAverages(_selectedTestResult, _groupsService.SelectedAgeRange), true,
                            WEIGHTED_AVG_CREDIT);
                    }
                }
            }

            if (_isStandardGroups)
            {
                // Unlike the best-fit calls, GetStandardGroups gets no age range argument.
                Report.AddReportPage("Comparative Groups - Standard Set", _groupsService.GetStandardGroups(_selectedTestResult), false);
            }

            if (_isCustomSelections)
            {
                ObservableCollection<CompGroup> groups = new ObservableCollection<CompGroup>();
                // A null selection is treated as an empty collection, so no custom page is
                // produced rather than an exception.
                if(_groupsService.SelectedGroups != null)
                {
                    groups = _groupsService.SelectedGroups;
                }

                List<CompGroup> page = new List<CompGroup>(GroupsService.MaxGroupsPerBlock);
                foreach (CompGroup group in groups)
                {
                    // Each selected group object has its scores recomputed against the current
                    // result before it is placed on a page. The service's shared group objects are
                    // therefore updated in place.
                    group.SetZScores(_selectedTestResult);
                    group.SetWeightedAvgValidityAndMemory(_selectedTestResult);
                    page.Add(group);

                    // 4 comp groups per page
                    if (page.Count == GroupsService.MaxGroupsPerBlock)
                    {
                        Report.AddReportPage("Comparative Groups - Custom Set", page, true);
                        // A new list is started instead of clearing this one, so a list already
                        // handed to AddReportPage is never changed afterwards. With a block size
                        // of 4, nine groups give pages of 4, 4 and 1.
                        page = new List<CompGroup>(GroupsService.MaxGroupsPerBlock);
                    }
                }

                // Adds the leftover partial page. When the count is an exact multiple, such as 8
                // groups with a block size of 4, the list is empty here and no blank page is
                // added.
                if (page.Count > 0)
                {
                    Report.AddReportPage("Comparative Groups - Custom Set", page, true);
                }
            }

            // Both the returned FlowDocument and the Report field come from this same call.
            return Report.Finalize();
        }

        #region LoadedCommand property
        private RelayCommand _loadedCommand;

        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand
                    ?? (_loadedCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Resets a flag on the shared GroupsViewModel each
                                              // time the builder view loads.
                                              GroupsViewModel.IsChartGroups = false;
                                              Patient patient = WmtResultInstance.Instance.WmtResult.Patient;
                                              // Results are reloaded from the service for the
                                              // patient of the shared result, so the list reflects
                                              // stored data rather than objects held elsewhere.
                                              TestResults = _wmtService.GetWmtResultsByPatient(patient).ToObservableCollection();
                                              // Matched by Id rather than by reference.
                                              SelectedTestResult = TestResults.Where(tr => tr.Id == WmtResultInstance.Instance.WmtResult.Id).FirstOrDefault();
                                              // Copies the service's range back through the
                                              // AgeRange setter so the three radio flags match it.
                                              // The matching flag setter then writes the same
                                              // value to the service again.
                                              AgeRange = _groupsService.SelectedAgeRange;
                                          }));
            }
        }
        #endregion LoadedCommand property

        #region CloseCommand property
        private RelayCommand<ICloseable> _closeCommand;

        public RelayCommand<ICloseable> CloseCommand
        {
            get
            {
                return _closeCommand
                    ?? (_closeCommand = new RelayCommand<ICloseable>(
                    v =>
                    {
                        // The command parameter may be null; the window is closed only when one is
                        // supplied.
                        if (v != null) v.Close();
                    }));
            }
        }
        #endregion CloseCommand property

        #region PrintCommand property
        private RelayCommand<ICloseable> _printCommand;

        public RelayCommand<ICloseable> PrintCommand
        {
            get
            {
                return _printCommand
                    ?? (_printCommand = new RelayCommand<ICloseable>(
                    v =>
                    {
                        // Nothing here catches a failure, so an exception while building or
                        // printing leaves the window open and propagates out of the command. The
                        // FlowDocument returned by CreateReport is not passed on. What is printed
                        // is whatever the XPS service loads afterwards.
                        CreateReport();
                        Printing.PrintReport(_xpsService.LoadXpsFile());

                        if (v != null) v.Close();
                    }));
            }
        }
        #endregion PrintCommand property

        #region PreviewCommand property
        private RelayCommand<ICloseable> _previewCommand;

        public RelayCommand<ICloseable> PreviewCommand
        {
            get
            {
                return _previewCommand
                    ?? (_previewCommand = new RelayCommand<ICloseable>(
                    v =>
                    {
                        // A failed build is logged and shown; the builder then stays open, without a preview.
                        try
                        {
                            CreateReport();
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error Creating Report", ex);
                            _dialogService.ShowErrorMessage("Error Creating Report", ex);
                            return;
                        }

                        // The builder window is closed only after ShowDialog returns, and only if
                        // a closeable was passed.
                        _dialogService.ShowDialog(new ReportView());
                        if (v != null) v.Close();
                    }));
            }
        }
        #endregion PreviewCommand property

        #region CopyCommand property
        private RelayCommand _copyCommand;

        public RelayCommand CopyCommand
        {
            get
            {
                return _copyCommand
                    ?? (_copyCommand = new RelayCommand(
                                          () =>
                                          {
                                          }));
            }
        }
        #endregion

        #region SaveCommand property
        private RelayCommand _saveCommand;

        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand
                    ?? (_saveCommand = new RelayCommand(
                                          () =>
                                          {
                                          }));
            }
        }
        #endregion
    }
}
