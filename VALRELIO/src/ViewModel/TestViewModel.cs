/*
 * Hosts the test plug-ins. A refresh command reloads the plug-ins through the bootstrapper and
 * places each one into the plug-in host with this view model as context. Full-screen mode is the
 * inverse of the service's FastMode, read at construction and again on load. Closing the view
 * tells the key hook manager to allow keys again.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using CommonServiceLocator;
using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// ViewModel for the Test View.
    /// </summary>
    public class TestViewModel : ViewModelBase
    {
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private readonly IFrameNavigationService _navigationService;
        // Services      
        private readonly IKeyHookManager _keyHookManager;
        private readonly IWmtService _wmtService;        
        private readonly IValrelioDialogService _dialogService;

        #region TestPlugIns property
        /// <summary>
        /// Bound list that mirrors the bootstrapper's plug-ins after a successful refresh; only
        /// RefreshPlugInsCommand changes its contents.
        /// </summary>
        public ObservableCollection<IPlugIn> TestPlugIns { get; private set; }
        #endregion
        
        #region IsFullScreen property
        public const string IsFullScreenPropertyName = "IsFullScreen";

        private bool _isFullScreen = true;

        /// <summary>
        /// Sets and gets the IsFullScreen property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsFullScreen
        {
            get
            {
                return _isFullScreen;
            }

            set
            {
                Set(() => IsFullScreen, ref _isFullScreen, value);
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the TestViewModel class.
        /// </summary>
        public TestViewModel(IFrameNavigationService navigationService, IKeyHookManager keyHookManager,
                             IWmtService wmtService, IValrelioDialogService dialogService)
        {
            _navigationService = navigationService;            
            _keyHookManager = keyHookManager;
            _wmtService = wmtService;
            _dialogService = dialogService;

            TestPlugIns = new ObservableCollection<IPlugIn>();

            // Same as !FastMode: fast mode turns full screen off, and otherwise it stays on.
            IsFullScreen = _wmtService.FastMode ? false : true;
        }

        #region RefreshPlugInsCommand Property
        private RelayCommand _refreshPlugInsCommand;
        public RelayCommand RefreshPlugInsCommand
        {
            get
            {
                return _refreshPlugInsCommand
                    ?? (_refreshPlugInsCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Both the bound list and the host are emptied
                                              // before the refresh is attempted, so a failed
                                              // refresh leaves no plug-ins shown or placed.
                                              TestPlugIns.Clear();
                                              // Get the Plugin Host
                                              IPlugInHost plugInHost = ServiceLocator.Current.GetInstance<IPlugInHost>();
                                              // Empty the PlugInHost
                                              plugInHost.Clear();
                                              // Get the Boootstrapper
                                              var bootstrapper = ServiceLocator.Current.GetInstance<Bootstrapper>();
                                              // Refresh the PlugIns
                                              try
                                              {
                                                  // A failure is logged, its message is shown in a
                                                  // message box, and the command returns early without
                                                  // adding any plug-ins.
                                                  bootstrapper.Refresh();
                                              }
                                              catch (Exception ex)
                                              {
                                                  Log.Error("Error RefreshPlugInsCommand", ex);
                                                  System.Windows.MessageBox.Show(ex.Message);
                                                  return;
                                              }
                                              // Loop the bootstrapper PlugIns, repopulating the plugInHost
                                              foreach (IPlugIn plugIn in bootstrapper.PlugIns)
                                              {
                                                  // The bound list and the host are filled in the same
                                                  // order from one loop, so they hold the same
                                                  // plug-ins in the same sequence.
                                                  TestPlugIns.Add(plugIn);
                                                  plugInHost.PlacePlugIn(plugIn, this);
                                              }
                                          }));
            }
        }
        #endregion
        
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
                                              // FastMode is read again on every load, so a change
                                              // made after construction is reflected the next time
                                              // the view loads.
                                              IsFullScreen = _wmtService.FastMode ? false : true;
                                          }));
            }
        }
        #endregion

        #region ClosingCommand property
        private RelayCommand _closingCommand;
        public RelayCommand ClosingCommand
        {
            get
            {
                return _closingCommand
                    ?? (_closingCommand = new RelayCommand(
                                          () =>
                                          {
                                              // Runs when the view closes, so allowing keys again
                                              // is tied to the test view's lifetime rather than to
                                              // any single plug-in.
                                              _keyHookManager.AllowKeys();
                                          }));
            }
        }
        #endregion
    }
}
