using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Services;
using Licensing.Services;
using System.Text;
using Licensing.Model;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// </summary>
    public class RegCodeViewModel : ViewModelBase
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Services

        /// <summary>
        /// Holds the four code parts joined together. No setter writes it: CanExecuteSubmitCommand
        /// fills it, so the submit action sends whatever that check last built.
        /// </summary>
        private string _regCode;
        private readonly IValrelioDialogService _dialogService;
        private readonly IAuthenticationService _authService;

        #endregion Services

        #region Private Variables

        /// <summary>
        /// The <see cref="PsychName" /> property's name.
        /// </summary>
        public const string PsychNamePropertyName = "PsychName";
        private string _psychName = string.Empty;

        /// <summary>
        /// The <see cref="SessionId" /> property's name.
        /// </summary>
        public const string SessionIdPropertyName = "SessionId";
        private int? _sessionId = null;

        /// <summary>
        /// The <see cref="Key" /> property's name.
        /// </summary>
        public const string KeyPropertyName = "Key";
        private int? _key = null ;

        /// <summary>
        /// The <see cref="RegCode1" /> property's name.
        /// </summary>
        public const string RegCode1PropertyName = "RegCode1";
        private string _regCode1 = string.Empty;

        /// <summary>
        /// The <see cref="RegCode2" /> property's name.
        /// </summary>
        public const string RegCode2PropertyName = "RegCode2";
        private string _regCode2 = string.Empty;

        /// <summary>
        /// The <see cref="RegCode3" /> property's name.
        /// </summary>
        public const string RegCode3PropertyName = "RegCode3";
        private string _regCode3 = string.Empty;

        /// <summary>
        /// The <see cref="RegCode4" /> property's name.
        /// </summary>
        public const string RegCode4PropertyName = "RegCode4";
        private string _regCode4 = string.Empty;


        /// <summary>
        /// The <see cref="IsRedXOrCancel" /> property's name.
        /// </summary>
        public const string IsRedXOrCancelPropertyName = "IsRedXOrCancel";
        /// <summary>
        /// Starts true so that closing the dialog by its close button counts as a cancel. Only a
        /// successful submit clears it.
        /// </summary>
        private bool _isRedXOrCancel = true;

    
        /// <summary>
        /// The <see cref="IsCloseAppOnCancel" /> property's name.
        /// </summary>
        public const string IsCloseAppOnCancelPropertyName = "IsCloseAppOnCancel";
        /// <summary>
        /// While true, Cancel and closing the dialog shut down the whole application instead of
        /// just the dialog.
        /// </summary>
        private bool _isCloseAppOnCancel = true;

        #endregion Private Variables

        #region Public Variables

        /// <summary>
        /// Sets and gets the PsychName property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public string PsychName
        {
            get
            {
                return _psychName;
            }

            set
            {
                Set(() => PsychName, ref _psychName, value);
            }
        }

        /// <summary>
        /// Sets and gets the SessionId property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public int? SessionId
        {
            get
            {
                return _sessionId;
            }

            set
            {                
                Set(() => SessionId, ref _sessionId, value);
            }
        }

        /// <summary>
        /// Sets and gets the Key property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public int? Key
        {
            get
            {
                return _key;
            }

            set
            {
                Set(() => Key, ref _key, value);
            }
        }

        /// <summary>
        /// Sets and gets the RegCode1 property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public string RegCode1
        {
            get
            {
                return _regCode1;
            }

            set
            {
                Set(() => RegCode1, ref _regCode1, value);
            }
        }

        /// <summary>
        /// Sets and gets the RegCode2 property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public string RegCode2
        {
            get
            {
                return _regCode2;
            }

            set
            {
                Set(() => RegCode2, ref _regCode2, value);
            }
        }

        /// <summary>
        /// Sets and gets the RegCode3 property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public string RegCode3
        {
            get
            {
                return _regCode3;
            }

            set
            {
                Set(() => RegCode3, ref _regCode3, value);
            }
        }

        /// <summary>
        /// Sets and gets the RegCode4 property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public string RegCode4
        {
            get
            {
                return _regCode4;
            }

            set
            {
                Set(() => RegCode4, ref _regCode4, value);
            }
        }


        /// <summary>
        /// Sets and gets the IsRedXOrCancel property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public bool IsRedXOrCancel
        {
            get
            {
                return _isRedXOrCancel;
            }

            set
            {
                Set(() => IsRedXOrCancel, ref _isRedXOrCancel, value);
            }
        }
        /// <summary>
        /// Sets and gets the IsCloseAppOnCancel property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public bool IsCloseAppOnCancel
        {
            get
            {
                return _isCloseAppOnCancel;
            }

            set
            {
                Set(() => IsCloseAppOnCancel, ref _isCloseAppOnCancel, value);
            }
        }

        /// <summary>
        /// The status the last submit returned; the main window shows it.
        /// </summary>
        public LicenseStatus LicenseStatus { get; private set; }

        #endregion Public Variables

    #region Relay Commands
        /// <summary>
        /// RelayCommand Command
        /// </summary>
        private RelayCommand _loadedCommand;

        /// <summary>
        /// Gets the Command.
        /// </summary>
        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand
                    ?? (_loadedCommand = new RelayCommand(
                    () =>
                    {
                        Log.Info("Loaded Command of RegCodeV Model Start");
                        // Every load picks a new session number and the lines below clear the code
                        // and key. Values typed against an earlier session number are not kept.
                        SessionId = RandomSingleton.Instance.Next(99999);
                        StringBuilder sb = new StringBuilder("Reg code session id is: ");
                        // Guarded because SessionId is nullable. The log line still prints without
                        // a number.
                        if (_sessionId.HasValue)
                        {
                            sb.Append(_sessionId.Value);
                        }
                        Log.Info(sb.ToString());

                        ICheckRegistration service = new CheckRegistration();

                        // Pre-fills the name already on record. It is left untrimmed, and an empty
                        // result keeps Submit disabled.
                        PsychName = service.GetUntrimmedPsychName();
                        RegCode3 = RegCode4 = RegCode2 = RegCode1 = string.Empty;
                        Key = null;
                    }));
            }
        }

        /// <summary>
        /// RelayCommand Command
        /// </summary>
        private RelayCommand<ICloseable> _submitCommand;

        /// <summary>
        /// Gets the Command.
        /// </summary>
        public RelayCommand<ICloseable> SubmitCommand
        {
            get
            {
                return _submitCommand
                    ?? (_submitCommand = new RelayCommand<ICloseable>
                    ((window) =>
                    {
                        ICheckRegistration saveService = new CheckRegistration();

                        // Missing session number or key, or a save that returns InValid, falls
                        // through to the error message. Any status other than InValid counts as
                        // success.
                        if (_sessionId.HasValue && _key.HasValue &&
                            (LicenseStatus = saveService.SaveLicense(_psychName, _sessionId.Value, _regCode, _key.Value)) != LicenseStatus.InValid)
                        {
                            ICloseable localWindow = window;
                            if (localWindow != null)
                            {
                                // Both flags are cleared before Close. ClosingCommand then finds
                                // IsCloseAppOnCancel false and leaves the application running.
                                IsRedXOrCancel = false;
                                IsCloseAppOnCancel = false;
                                localWindow.Close();
                                return;
                            }
                        }

                        // Reached on every failed path, and also when no window was passed in.
                        _dialogService.ShowMessageBox("Please check the Psychologist Name, Registration Code and Key were entered correctly", "Error Verifying Information", System.Windows.MessageBoxButton.OK);
                    },
                    (window) => CanExecuteSubmitCommand(window)));
            }
        }

        /// <summary>
        /// Allows Submit only when the name, session number, key and all four code parts are
        /// present. The joined code must be exactly 16 characters, e.g. four parts of 4 characters.
        /// Parts of 1, 1, 1 and 13 characters also pass, because only the total is checked. The
        /// joined value is stored in _regCode as a side effect.
        /// </summary>
        private bool CanExecuteSubmitCommand(ICloseable window)
        {
            if (string.IsNullOrEmpty(_psychName) || _sessionId == null || _key == null ||
                string.IsNullOrEmpty(_regCode1) || string.IsNullOrEmpty(_regCode2) ||
                string.IsNullOrEmpty(_regCode3) || string.IsNullOrEmpty(_regCode4))
            {
                return false;
            }

            _regCode = _regCode1 + _regCode2 + _regCode3 + _regCode4;
            if (_regCode.Length != 16)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// RelayCommand Command
        /// </summary>
        private RelayCommand<ICloseable> _cancelCommand;

        /// <summary>
        /// Gets the Command.
        /// </summary>
        public RelayCommand<ICloseable> CancelCommand
        {
            get
            {
                return _cancelCommand
                    ?? (_cancelCommand = new RelayCommand<ICloseable>
                    ((v) =>
                    {
                        // Marks this close as a cancel so CloseApp will go on with the shutdown.
                        IsRedXOrCancel = true;
                        if (IsCloseAppOnCancel)
                        {
                            CloseApp();
                        }
                        else
                        {
                            // With IsCloseAppOnCancel false only the dialog closes. ClosingCommand
                            // then does nothing.
                            v.Close();
                        }
                    }
                    ));
            }
        }
        /// <summary>
        /// RelayCommand Command
        /// </summary>
        private RelayCommand _closingCommand;

        /// <summary>
        /// Gets the Command.
        /// </summary>
        public RelayCommand ClosingCommand
        {
            get
            {
                return _closingCommand
                    ?? (_closingCommand = new RelayCommand(
                    () =>
                    {
                        // Runs for any close of the dialog. After a successful submit both flags
                        // are false, so nothing happens here.
                        if (IsCloseAppOnCancel)
                        {
                            CloseApp();
                        }
                    }));
            }
        }

        /// <summary>
        /// Shuts down only when the close was a cancel or the close button. IsAppClosing is set
        /// before Shutdown so it is already true while the application winds down.
        /// </summary>
        private void CloseApp()
        {
            if (IsRedXOrCancel)
            {
                // Set first, before Shutdown starts closing windows.
                _authService.IsAppClosing = true;
                System.Windows.Application.Current.Shutdown();
            }
        }
        #endregion 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the RegCodeViewModel class.
        /// </summary>
        public RegCodeViewModel(IValrelioDialogService dialogService, IAuthenticationService authService)
        {
            _dialogService = dialogService;
            _authService = authService;
        }

        #endregion Constructors
    }
}
