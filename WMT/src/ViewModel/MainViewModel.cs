using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.ViewModel;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.Helpers;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using WMT.Helpers;

namespace WMT.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MainViewModel : TestViewModel
    {
        #region variables

        /// <summary>
        /// Ordered screen sequence for the whole assessment; navigation walks it by index, so the
        /// order of the Add calls below is the order the examinee sees. The same instance may
        /// appear more than once, for example the list presentation, the shared recall screen and
        /// the password checkpoint.
        /// </summary>
        private List<ValrelioViewModelBase> _viewModelList = new List<ValrelioViewModelBase>();
        private ViewModelBase[] _viewModelArr = new ViewModelBase[0];
        private ArrayList _viewModelArrList = new ArrayList();

        /// <summary>
        /// The <see cref="CurrentViewModel" /> property's name.
        /// </summary>
        public const string CurrentViewModelPropertyName = "CurrentViewModel";

        private ViewModelBase _currentViewModel;

        /// <summary>
        /// The <see cref="AbortTestAdminViewModel" /> property's name.
        /// </summary>
        public const string AbortTestAdminViewModelPropertyName = "AbortTestAdminViewModel";

        private AbortTestAdminViewModel _abortTestAdminViewModel;

        /// <summary>
        /// The <see cref="IsShowAbortTestAdmin" /> property's name.
        /// </summary>
        public const string IsShowAbortTestAdminPropertyName = "IsShowAbortTestAdmin";

        private bool _isShowAbortTestAdmin;
        private ViewModelBase _escKeyFromThisVM;

        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
            // Any NavigateToPasswordMessage jumps straight to the password screen and shows the
            // abort panel, outside the indexed sequence; _currViewModelIndex is left unchanged, so
            // indexed navigation continues from where it was, and a cancel puts back the screen
            // that was left.
            Messenger.Default.Register<NavigateToPasswordMessage>(this, (message) =>
                {
                    if (!IsShowAbortTestAdmin)
                        _escKeyFromThisVM = CurrentViewModel;
                    IsShowAbortTestAdmin = true;
                    CurrentViewModel = PasswordViewModel;
                    WmtResult.IsAbortTestAdmin = true;
                    if (!WmtService.FastMode)
                        FeedbackSound.PlayAbort();
                });
            Messenger.Default.Register<CancelAbortMessage>(this, (message) =>
                {
                    IsShowAbortTestAdmin = false;
                    WmtResult.IsAbortTestAdmin = false;
                    CurrentViewModel = _escKeyFromThisVM;
                });

            // Index positions depend on FastMode: with FastMode off the list has 19 entries, and
            // with it on the two password entries are left out and it has 17. Code that stores or
            // compares raw indices must not assume either count.
            _viewModelList.Add(DummyNamesViewModel);

            _viewModelList.Add(ListPresentationInstructionsViewModel);
            _viewModelList.Add(ListPresentationViewModel);
            _viewModelList.Add(ListPresentationInstructions2ViewModel);
            // The same ListPresentationViewModel instance is added twice, so it keeps its state
            // between the two presentations, and IndexOf finds only the first occurrence.
            _viewModelList.Add(ListPresentationViewModel);

            _viewModelList.Add(IRInstructionsViewModel);
            _viewModelList.Add(IRDRViewModel);
            // An examiner password checkpoint is inserted after the first recall screen unless
            // fast mode is on.
            if (!WmtService.FastMode)
            {
                _viewModelList.Add(PasswordViewModel);
            }

            _viewModelList.Add(DRInstructionsViewModel);
            // IRDRViewModel is the same instance used for the IR subtest, so any per-subtest state
            // it holds carries over from the IR run.
            _viewModelList.Add(IRDRViewModel);

            _viewModelList.Add(MCInstructionsViewModel);
            _viewModelList.Add(MCViewModel);

            if (!WmtService.FastMode)
            {
                _viewModelList.Add(PasswordViewModel);
            }


            _viewModelList.Add(PAInstructionsViewModel);
            _viewModelList.Add(PAViewModel);

            _viewModelList.Add(FRInstructionsViewModel);
            _viewModelList.Add(FRViewModel);

            _viewModelList.Add(LDFRInstructionsViewModel);
            _viewModelList.Add(LDFRViewModel);

        }

        /// <summary>
        /// The main view model does not record a next subtest itself; each instructions view model
        /// does that for its own subtest.
        /// </summary>
        protected override void ExecuteSetNextSubtestCommand()
        {
            // do nothing
        }


        public ViewModelBase CurrentViewModel
        {
            get
            {
                return _currentViewModel;
            }

            set
            {
                // A null assignment throws instead of blanking the screen, so every navigation
                // path must hand over a real view model.
                if (value != null)
                {
                    Set(() => CurrentViewModel, ref _currentViewModel, value);
                }
                else
                {
                    throw new ArgumentNullException(CurrentViewModelPropertyName);
                }
            }
        }

        public AbortTestAdminViewModel AbortTestAdminViewModel
        {
            get
            {
                // Created lazily on first read; a later assignment through the setter replaces it
                // and raises PropertyChanged.
                if (_abortTestAdminViewModel == null)
                    _abortTestAdminViewModel = new AbortTestAdminViewModel();
                return _abortTestAdminViewModel;
            }
            set { Set(() => AbortTestAdminViewModel, ref _abortTestAdminViewModel, value); }
        }

        public bool IsShowAbortTestAdmin
        {
            get
            {
                return _isShowAbortTestAdmin;
            }
            set
            {
                // Returning early on an unchanged value avoids raising PropertyChanged when
                // nothing changed.
                if (_isShowAbortTestAdmin == value)
                {
                    return;
                }

                _isShowAbortTestAdmin = value;

                // Update bindings, no broadcast
                RaisePropertyChanged(IsShowAbortTestAdminPropertyName);
            }
        }

        public IKeyHookManager KeyHookManager
        {
            get
            {
                // Resolved from the service locator on every read rather than cached, so it always
                // reflects the current registration.
                return ServiceLocator.Current.GetInstance<IKeyHookManager>();
            }
        }
        #endregion variables

        #region ViewModelProperties

        /// <summary>
        /// The <see cref="ViewModelList" /> property's name.
        /// </summary>
        public const string ViewModelListPropertyName = "ViewModelList";

        /// <summary>
        /// Replacing the list through this setter does not reset _currViewModelIndex, which may
        /// then point past the end or at a different screen.
        /// </summary>
        public List<ValrelioViewModelBase> ViewModelList
        {
            get
            {
                return _viewModelList;
            }

            set
            {
                Set(() => ViewModelList, ref _viewModelList, value);
            }
        }

        /// <summary>
        /// The <see cref="ViewModelArr" /> property's name.
        /// </summary>
        public const string ViewModelArrPropertyName = "ViewModelArr";

        public ViewModelBase[] ViewModelArr
        {
            get
            {
                return _viewModelArr;
            }

            set
            {
                Set(() => ViewModelArr, ref _viewModelArr, value);
            }
        }

        /// <summary>
        /// The <see cref="ViewModelArrList" /> property's name.
        /// </summary>
        public const string ViewModelArrListPropertyName = "ViewModelArrList";

        public ArrayList ViewModelArrList
        {
            get
            {
                return _viewModelArrList;
            }

            set
            {
                Set(() => ViewModelArrList, ref _viewModelArrList, value);
            }
        }

        /// <summary>
        /// The <see cref="DummyNamesViewModel" /> property's name.
        /// </summary>
        public const string DummyNamesViewModelPropertyName = "DummyNamesViewModel";

        private DummyNamesViewModel _dummyNamesViewModel = null;

        /// <summary>
        /// Sets and gets the DummyNamesViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DummyNamesViewModel DummyNamesViewModel
        {
            get
            {
                // Each screen view model is built on first access. The constructor touches every
                // one while building the list, so they all exist once construction finishes.
                if (_dummyNamesViewModel == null)
                    _dummyNamesViewModel = new DummyNamesViewModel();
                return _dummyNamesViewModel;
            }

            set
            {
                Set(() => DummyNamesViewModel, ref _dummyNamesViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="ListPresentationViewModel" /> property's name.
        /// </summary>
        public const string ListPresentationViewModelPropertyName = "ListPresentationViewModel";

        private ListPresentationViewModel _listPresentationViewModel = null;

        /// <summary>
        /// Sets and gets the ListPresentationViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ListPresentationViewModel ListPresentationViewModel
        {
            get
            {
                if (_listPresentationViewModel == null)
                    _listPresentationViewModel = new ListPresentationViewModel();
                return _listPresentationViewModel;
            }

            set
            {
                Set(() => ListPresentationViewModel, ref _listPresentationViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="ListPresentationInstructionsViewModel" /> property's name.
        /// </summary>
        public const string ListPresentationInstructionsViewModelPropertyName = "ListPresentationInstructionsViewModel";

        private ListPresentationInstructionsViewModel _listPresentationInstructionsViewModel = null;

        /// <summary>
        /// Sets and gets the ListPresentationInstructionsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ListPresentationInstructionsViewModel ListPresentationInstructionsViewModel
        {
            get
            {
                if (_listPresentationInstructionsViewModel == null)
                    _listPresentationInstructionsViewModel = new ListPresentationInstructionsViewModel();
                return _listPresentationInstructionsViewModel;
            }

            set
            {
                Set(() => ListPresentationInstructionsViewModel, ref _listPresentationInstructionsViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="ListPresentationInstructions2ViewModel" /> property's name.
        /// </summary>
        public const string ListPresentationInstructions2ViewModelPropertyName = "ListPresentationInstructions2ViewModel";

        private ListPresentationInstructions2ViewModel _listPresentationInstructions2ViewModel = null;

        /// <summary>
        /// Sets and gets the ListPresentationInstructions2ViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ListPresentationInstructions2ViewModel ListPresentationInstructions2ViewModel
        {
            get
            {
                if (_listPresentationInstructions2ViewModel == null)
                    _listPresentationInstructions2ViewModel = new ListPresentationInstructions2ViewModel();
                return _listPresentationInstructions2ViewModel;
            }

            set
            {
                Set(() => ListPresentationInstructions2ViewModel, ref _listPresentationInstructions2ViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="IRInstructionsViewModel" /> property's name.
        /// </summary>
        public const string IRInstructionsViewModelPropertyName = "IRInstructionsViewModel";

        private IRInstructionsViewModel _irInstructionsViewModel = null;

        /// <summary>
        /// Sets and gets the IRInstructionsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public IRInstructionsViewModel IRInstructionsViewModel
        {
            get
            {
                if (_irInstructionsViewModel == null)
                    _irInstructionsViewModel = new IRInstructionsViewModel();
                return _irInstructionsViewModel;
            }

            set
            {
                Set(() => IRInstructionsViewModel, ref _irInstructionsViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="DRInstructionsViewModel" /> property's name.
        /// </summary>
        public const string DRInstructionsViewModelPropertyName = "DRInstructionsViewModel";

        private DRInstructionsViewModel _drInstructionsViewModel = null;

        /// <summary>
        /// Sets and gets the DRInstructionsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DRInstructionsViewModel DRInstructionsViewModel
        {
            get
            {
                if (_drInstructionsViewModel == null)
                    _drInstructionsViewModel = new DRInstructionsViewModel();
                return _drInstructionsViewModel;
            }

            set
            {
                Set(() => DRInstructionsViewModel, ref _drInstructionsViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="IRDRViewModel" /> property's name.
        /// </summary>
        public const string IRDRViewModelPropertyName = "IRDRViewModel";

        private IRDRViewModel _IRDRViewModel = null;

        /// <summary>
        /// Sets and gets the IRDRViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public IRDRViewModel IRDRViewModel
        {
            get
            {
                if (_IRDRViewModel == null)
                    _IRDRViewModel = new IRDRViewModel();
                return _IRDRViewModel;
            }

            set
            {
                Set(() => IRDRViewModel, ref _IRDRViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="MCInstructionsViewModel" /> property's name.
        /// </summary>
        public const string MCInstructionsViewModelPropertyName = "MCInstructionsViewModel";

        private MCInstructionsViewModel _mcInstructionsViewModel = null;

        /// <summary>
        /// Sets and gets the MCInstructionsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public MCInstructionsViewModel MCInstructionsViewModel
        {
            get
            {
                if (_mcInstructionsViewModel == null)
                    _mcInstructionsViewModel = new MCInstructionsViewModel();
                return _mcInstructionsViewModel;
            }

            set
            {
                Set(() => MCInstructionsViewModel, ref _mcInstructionsViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="PasswordViewModel" /> property's name.
        /// </summary>
        public const string PasswordViewModelPropertyName = "PasswordViewModel";

        private PasswordViewModel _passwordViewModel = null;

        /// <summary>
        /// Sets and gets the PasswordViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public PasswordViewModel PasswordViewModel
        {
            get
            {
                // One shared instance serves both checkpoints in the sequence and the
                // NavigateToPasswordMessage jump.
                if (_passwordViewModel == null)
                    _passwordViewModel = new PasswordViewModel();
                return _passwordViewModel;
            }

            set
            {
                Set(() => PasswordViewModel, ref _passwordViewModel, value);
            }
        }
        /// <summary>
        /// The <see cref="MCViewModel" /> property's name.
        /// </summary>
        public const string MCViewModelPropertyName = "MCViewModel";

        private MCViewModel _mcViewModel = null;

        /// <summary>
        /// Sets and gets the MCViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public MCViewModel MCViewModel
        {
            get
            {
                if (_mcViewModel == null)
                    _mcViewModel = new MCViewModel();
                return _mcViewModel;
            }

            set
            {
                Set(() => MCViewModel, ref _mcViewModel, value);
            }
        }
        /// <summary>
        /// The <see cref="PAInstructionsViewModel" /> property's name.
        /// </summary>
        public const string PAInstructionsViewModelPropertyName = "PAInstructionsViewModel";

        private PAInstructionsViewModel _paInstructionsViewModel = null;

        /// <summary>
        /// Sets and gets the PAInstructionsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public PAInstructionsViewModel PAInstructionsViewModel
        {
            get
            {
                if (_paInstructionsViewModel == null)
                    _paInstructionsViewModel = new PAInstructionsViewModel();
                return _paInstructionsViewModel;
            }

            set
            {
                Set(() => PAInstructionsViewModel, ref _paInstructionsViewModel, value);
            }
        }
        /// <summary>
        /// The <see cref="PAViewModel" /> property's name.
        /// </summary>
        public const string PAViewModelPropertyName = "PAViewModel";

        private PAViewModel _paViewModel = null;

        /// <summary>
        /// Sets and gets the PAViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public PAViewModel PAViewModel
        {
            get
            {
                if (_paViewModel == null)
                    _paViewModel = new PAViewModel();
                return _paViewModel;
            }

            set
            {
                Set(() => PAViewModel, ref _paViewModel, value);
            }
        }
        /// <summary>
        /// The <see cref="FRInstructionsViewModel" /> property's name.
        /// </summary>
        public const string FRInstructionsViewModelPropertyName = "FRInstructionsViewModel";

        private FRInstructionsViewModel _frInstructionsViewModel = null;

        /// <summary>
        /// Sets and gets the FRInstructionsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public FRInstructionsViewModel FRInstructionsViewModel
        {
            get
            {
                if (_frInstructionsViewModel == null)
                    _frInstructionsViewModel = new FRInstructionsViewModel();
                return _frInstructionsViewModel;
            }

            set
            {
                Set(() => FRInstructionsViewModel, ref _frInstructionsViewModel, value);
            }
        }
        /// <summary>
        /// The <see cref="FRViewModel" /> property's name.
        /// </summary>
        public const string FRViewModelPropertyName = "FRViewModel";

        private FRViewModel _frViewModel = null;

        /// <summary>
        /// Sets and gets the FRViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public FRViewModel FRViewModel
        {
            get
            {
                if (_frViewModel == null)
                    _frViewModel = new FRViewModel();
                return _frViewModel;
            }

            set
            {
                Set(() => FRViewModel, ref _frViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="LDFRInstructionsViewModel" /> property's name.
        /// </summary>
        public const string LDFRInstructionsViewModelPropertyName = "LDFRInstructionsViewModel";

        private LDFRInstructionsViewModel _ldfrInstructionsViewModel = null;

        /// <summary>
        /// Sets and gets the LDFRInstructionsViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public LDFRInstructionsViewModel LDFRInstructionsViewModel
        {
            get
            {
                if (_ldfrInstructionsViewModel == null)
                    _ldfrInstructionsViewModel = new LDFRInstructionsViewModel();
                return _ldfrInstructionsViewModel;
            }

            set
            {
                Set(() => LDFRInstructionsViewModel, ref _ldfrInstructionsViewModel, value);
            }
        }

        /// <summary>
        /// The <see cref="LDFRViewModel" /> property's name.
        /// </summary>
        public const string LDFRViewModelPropertyName = "LDFRViewModel";

        private LDFRViewModel _ldfrViewModel = null;

        /// <summary>
        /// Sets and gets the LDFRViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public LDFRViewModel LDFRViewModel
        {
            get
            {
                if (_ldfrViewModel == null)
                    _ldfrViewModel = new LDFRViewModel();
                return _ldfrViewModel;
            }

            set
            {
                Set(() => LDFRViewModel, ref _ldfrViewModel, value);
            }
        }

        #endregion ViewModelProperties

        #region commands
        /// <summary>
        /// Position of the current screen in ViewModelList. DisplayNextIndexedViewCommand moves it
        /// on before showing a screen, while DisplayNextBoolCanExecute shows the screen first and
        /// moves it on afterwards.
        /// </summary>
        private int _currViewModelIndex = 0;
        private RelayCommand _beginOrResumeCommand;
        private RelayCommand<ValrelioViewModelBase> _displayNextViewCommand;
        private RelayCommand<ValrelioViewModelBase> _displayNextIndexedViewCommand;
        private RelayCommand<bool> _displayNextBoolCanExecute;
        /// <summary>
        /// Set once this instance listens for NavigateSubtestMessage, so a second run of the begin
        /// command adds no second handler.
        /// </summary>
        private bool IsMessengerRegistered;

        public RelayCommand BeginOrResumeCommand
        {
            get
            {
                return _beginOrResumeCommand ??
                       (_beginOrResumeCommand =
                        new RelayCommand(
                            () =>
                            {
                                // NavigateSubtestMessage moves forward one indexed step; the
                                // subtest screens send it to move on without holding a reference
                                // to this class.
                                if (!IsMessengerRegistered)
                                {
                                    Messenger.Default.Register<NavigateSubtestMessage>(this, message => DisplayNextIndexedViewCommand.Execute(null));
                                    IsMessengerRegistered = true;
                                }

                                // Resuming always starts at the instructions screen of the saved
                                // subtest. FindIndex returns the first match, and each
                                // instructions type appears once in the list, so the index is
                                // unambiguous.
                                switch (WmtResult.NextSubtest)
                                {
                                    case WmtSubtestNames.Start:
                                        CurrentViewModel = DummyNamesViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is DummyNamesViewModel);
                                        break;
                                    case WmtSubtestNames.IR:
                                        CurrentViewModel = IRInstructionsViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is IRInstructionsViewModel);
                                        break;
                                    case WmtSubtestNames.DR:
                                        CurrentViewModel = DRInstructionsViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is DRInstructionsViewModel);
                                        break;
                                    case WmtSubtestNames.MC:
                                        CurrentViewModel = MCInstructionsViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is MCInstructionsViewModel);
                                        break;
                                    case WmtSubtestNames.PA:
                                        CurrentViewModel = PAInstructionsViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is PAInstructionsViewModel);
                                        break;
                                    case WmtSubtestNames.FR:
                                        CurrentViewModel = FRInstructionsViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is FRInstructionsViewModel);
                                        break;
                                    case WmtSubtestNames.LDFR:
                                        CurrentViewModel = LDFRInstructionsViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is LDFRInstructionsViewModel);
                                        break;
                                    // When every subtest is done, control goes back to the host,
                                    // and CurrentViewModel and the index are left as they were.
                                    case WmtSubtestNames.Finished:
                                        Messenger.Default.Send(new LeaveTestAdminMessage(WmtResult));
                                        break;
                                    // An unrecognised NextSubtest value restarts from the first
                                    // screen.
                                    default:
                                        CurrentViewModel = DummyNamesViewModel;
                                        _currViewModelIndex = ViewModelList.FindIndex(t => t is DummyNamesViewModel);
                                        break;
                                }
                                
                            }));
            }
        }


        public RelayCommand<ValrelioViewModelBase> DisplayNextViewCommand
        {
            get
            {
                return _displayNextViewCommand ??
                       (_displayNextViewCommand =
                        new RelayCommand<ValrelioViewModelBase>(
                            vm =>
                            {

                                // Moves on from the screen after vm and keeps the index there, so
                                // indexed navigation goes on from it. CanExecute is false for the
                                // last entry.
                                _currViewModelIndex = NextViewIndex(vm);
                                CurrentViewModel = ViewModelList[_currViewModelIndex];
                            },
                            vm => vm != null && ViewModelList.Contains(vm) && NextViewIndex(vm) < ViewModelList.Count));
            }
        }

        /// <summary>
        /// The position after vm: after the current index where vm is the screen there, since a view
        /// model such as ListPresentationViewModel appears more than once; else after its first
        /// occurrence.
        /// </summary>
        private int NextViewIndex(ValrelioViewModelBase vm)
        {
            bool isAtCurrentIndex = _currViewModelIndex >= 0 && _currViewModelIndex < ViewModelList.Count && ViewModelList[_currViewModelIndex] == vm;
            return (isAtCurrentIndex ? _currViewModelIndex : ViewModelList.IndexOf(vm)) + 1;
        }

        public RelayCommand<ValrelioViewModelBase> DisplayNextIndexedViewCommand
        {
            get
            {
                return _displayNextIndexedViewCommand ??
                       (_displayNextIndexedViewCommand =
                        new RelayCommand<ValrelioViewModelBase>(
                            vm =>
                            {
                                // The index moves on before the range check, so on the last screen
                                // it ends at Count and nothing is shown. A later call keeps
                                // increasing it without any screen change, because the check keeps
                                // failing.
                                _currViewModelIndex++;
                                if (CanExecuteDisplayNextIndexedViewCommand(vm))
                                {
                                    // The wait cursor is shown before the switch because building
                                    // and loading the next view may take a while; the code that
                                    // hides it again is elsewhere.
                                    WaitCursor.Show();
                                    CurrentViewModel = ViewModelList[_currViewModelIndex];
                                }
                                    

                            },
                            CanExecuteDisplayNextIndexedViewCommand));
            }
        }

        /// <summary>
        /// The argument is ignored; only the stored index decides. For example, with 19 entries,
        /// indices 0 through 18 pass and 19 fails.
        /// </summary>
        private bool CanExecuteDisplayNextIndexedViewCommand(ValrelioViewModelBase vm)
        {
            if ((_currViewModelIndex >= 0) && (_currViewModelIndex < ViewModelList.Count))
                return true;

            return false;
        }

        public RelayCommand<bool> DisplayNextBoolCanExecute
        {
            get
            {
                return _displayNextBoolCanExecute ??
                       (_displayNextBoolCanExecute =
                        new RelayCommand<bool>(
                            p =>
                            {
                                // Shows the screen at the current index and then moves on, the
                                // opposite order to DisplayNextIndexedViewCommand. Mixing the two
                                // commands shifts the position by one.
                                CurrentViewModel = ViewModelList[_currViewModelIndex];
                                _currViewModelIndex++;
                            },
                            p => p && (_currViewModelIndex >= 0 && (_currViewModelIndex < ViewModelList.Count))));
            }
        }

        public RelayCommand ClosingCommand
        {
            get
            {
                return _closingCommand ??
                       (_closingCommand =
                        new RelayCommand(
                            () =>
                            {
                                // allow keys now that the test is closing
                                KeyHookManager.AllowKeys();
                            }));
            }
        }

        private RelayCommand _closingCommand;




        #endregion

    }
}
