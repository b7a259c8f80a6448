/*
 * Design-time main view model that holds the currently shown child view model and exposes commands
 * to switch it or to navigate. BeginTestCommand asks the injected navigation service for the view
 * keyed "DummyNamesView". DisplayViewModelCommand replaces CurrentViewModel with its parameter,
 * and this raises PropertyChanged so a bound content area can update. Each command is created on
 * first access and then reused.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Model;

using GalaSoft.MvvmLight.Messaging;

using VALRELIO.Contracts.Services;
using WMT.Properties;

namespace WMT.Design
{
    public class DesignMainViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Assigned only by the injecting constructor; BeginTestCommand needs an instance built
        /// that way, because the parameterless constructor leaves this null.
        /// </summary>
        private readonly IFrameNavigationService _navigationService;

        private RelayCommand _beginTest;

        #endregion

        #region Properties

        public RelayCommand BeginTestCommand
        {
            get
            {
                // The ?? assignment creates the command once and returns that same instance on
                // every later get.
                return _beginTest ?? (_beginTest = new RelayCommand(() =>
                    {
                        _navigationService.NavigateTo(
                            "DummyNamesView", null);
                    }));
            }
        }

        public const string CurrentViewModelPropertyName = "CurrentViewModel";
        private ViewModelBase _currentViewModel;

        /// <summary>
        /// Sets and gets the CurrentViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ViewModelBase CurrentViewModel
        {
            get
            {
                return _currentViewModel;
            }

            set
            {
                Set(() => CurrentViewModel, ref _currentViewModel, value);
            }
        }

        public const string DummyNamesViewModelPropertyName = "DummyNamesViewModel";
        private DesignDummyNamesViewModel _designDummyNamesViewmodel = null;

        /// <summary>
        /// Sets and gets the DummyNamesViewModel property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DesignDummyNamesViewModel DummyNamesViewModel
        {
            get
            {
                return _designDummyNamesViewmodel;
            }

            set
            {
                Set(() => DummyNamesViewModel, ref _designDummyNamesViewmodel, value);
            }
        }

        private RelayCommand<ViewModelBase> _displayViewModelCommand;
        public RelayCommand<ViewModelBase> DisplayViewModelCommand
        {
            get
            {
                return _displayViewModelCommand ?? (_displayViewModelCommand = new RelayCommand<ViewModelBase>((vm) =>
                    {
                        CurrentViewModel = vm;
                    }));
            }
        }

        private RelayCommand _displayNextIndexedViewCommand;
        public RelayCommand DisplayNextIndexedViewCommand
        {
            get
            {
                // The action body is empty, so running this command changes no state.
                return _displayNextIndexedViewCommand ?? (_displayNextIndexedViewCommand = new RelayCommand(
                    () =>
                        {
                        }));
            }
        }

        #endregion

        public DesignMainViewModel()
        {
        }

        /// <summary>
        /// Calling this() runs the empty default constructor first, and then the service is stored.
        /// </summary>
        public DesignMainViewModel(IFrameNavigationService navigationService)
            : this()
        {
            _navigationService = navigationService;
        }

    }
}
