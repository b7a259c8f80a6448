/*
 * Keeps the patient list and the selected patient and result in step with the shared WMT service
 * and WmtResultInstance, and opens every other screen through the dialog service, taking each
 * screen's view model from the service locator. Most commands open a modal screen and then reload
 * the list, using either RefreshPatients or ShowResult, which select the service's current patient
 * again by Id and, in ShowResult's case, a result by Id. Two messenger registrations tie in the
 * test plug-in and the oral WMT screen. Order matters because every patient assignment clears the
 * result, so a patient must be selected before its result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using CsvHelper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Licensing.Services;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Properties;
using VALRELIO.Services;
using VALRELIO.View;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// The main window: the patient list, the selected patient and result, and the commands that
    /// open every other screen. Selecting a patient makes it the service's current patient, and
    /// selecting a result makes it the shared WmtResultInstance result.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// LoadedCommand puts this prefix in front of the untrimmed psychologist name from the
        /// registration check to build PsychName.
        /// </summary>
        private const string LicensedToString = "Licensed Exclusively To ";

        /// <summary>
        /// _wmtService also holds state the screens share: the current patient and FastMode.
        /// </summary>
        private readonly IWmtService _wmtService;
        private readonly IValrelioDialogService _dialogService;
        private readonly IImportService _importService;
        private readonly IKeyHookManager _keyHookManager;

        #region Patients property
        public const string PatientsPropertyName = "Patients";

        /// <summary>
        /// This collection is replaced whole, never edited in place: Sort builds a new one and the
        /// setter raises PropertyChanged so the bound list takes up the new instance.
        /// </summary>
        private ObservableCollection<Patient> _patients = new ObservableCollection<Patient>();

        public ObservableCollection<Patient> Patients
        {
            get
            {
                return _patients;
            }

            set
            {
                Set(() => Patients, ref _patients, value);
            }
        }
        #endregion

        #region SelectedPatient property
        public const string SelectedPatientPropertyName = "SelectedPatient";

        private Patient _selectedPatient;

        public Patient SelectedPatient
        {
            get
            {
                return _selectedPatient;
            }

            set
            {
                Set(() => SelectedPatient, ref _selectedPatient, value);
                // This runs even when Set finds the value unchanged, so every assignment, null
                // included, reaches the service.
                _wmtService.SetCurrentPatient(_selectedPatient);
                // Every patient assignment clears the result, so ShowResult selects the patient
                // first; selecting it after the result would undo the result.
                SelectedTestResult = null;
            }
        }
        #endregion

        #region SelectedTestResult property
        public const string SelectedTestResultPropertyName = "SelectedTestResult";

        private WmtResult _selectedTestResult;

        public WmtResult SelectedTestResult
        {
            get
            {
                return _selectedTestResult;
            }

            set
            {
                Set(() => SelectedTestResult, ref _selectedTestResult, value);
                // This is also unconditional, so clearing the selection, as every patient
                // assignment does, sets the shared result to null.
                WmtResultInstance.Instance.WmtResult = _selectedTestResult;
            }
        }
        #endregion

        #region SortMode property
        public const string SortModePropertyName = "SortMode";

        private PatientSortModes _sortMode;

        /// <summary>
        /// The order of Patients: latest or first test date (patients without results last), or
        /// last and first name.
        /// </summary>
        public PatientSortModes SortMode
        {
            get
            {
                return _sortMode;
            }

            set
            {
                Set(() => SortMode, ref _sortMode, value);
                // The selection is kept before the list is replaced and assigned back afterwards,
                // so the same patient stays selected; that reassignment also clears
                // SelectedTestResult.
                Patient selected = _selectedPatient;
                // Sort reads _sortMode, so it has to run after Set has stored the new mode.
                Patients = Sort(Patients);
                SelectedPatient = selected;
            }
        }
        #endregion

        #region LicenseStatus property
        public const string LicenseStatusPropertyName = "LicenseStatus";

        private string _licenseStatus;

        public string LicenseStatus
        {
            get
            {
                return _licenseStatus;
            }

            set
            {
                Set(() => LicenseStatus, ref _licenseStatus, value);
            }
        }
        #endregion

        #region PsychName property
        public const string PsychNamePropertyName = "PsychName";

        private string _psychName;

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
        #endregion

        public string CopyrightText
        {
            get
            {
                // The year is read on each get, and no change notification is raised for this
                // property.
                return Settings.Default.CopyrightStartText + DateTime.Now.Year;
            }
        }

        #region Constructor
        public MainViewModel(IWmtService wmtService, IValrelioDialogService dialogService, IImportService importService,
                             IKeyHookManager keyHookManager)
        {
            _wmtService = wmtService;
            _dialogService = dialogService;
            _importService = importService;
            _keyHookManager = keyHookManager;

            // The plug-in sends this when the test ends or is left: the test window closes and
            // the patient's results are shown again.
            Messenger.Default.Register<LeaveTestAdminMessage>(this, message =>
            {
                // The dialog service keeps the window of the dialog it shows, here the test window.
                if (_dialogService.DialogWindow is TestView && _dialogService.DialogWindow.IsVisible)
                {
                    _dialogService.DialogWindow.Close();
                }
                // The message's result object is not in the reloaded list, so ShowResult finds the
                // matching one by Id.
                ShowResult(message.WmtResult);
            });

            // Sent by the oral WMT screen: the test then runs in a window instead of full screen.
            Messenger.Default.Register<FastModeMessage>(this, message => _wmtService.FastMode = true);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Reloads the patients from the database and selects the service's current patient again.
        /// </summary>
        public void RefreshPatients()
        {
            // The current patient is read before the list is replaced, and the lookup by Id then
            // finds the matching object in the new list. A patient that is no longer in the
            // database gives null, which leaves nothing selected and sets the service's current
            // patient to null.
            Patient current = _wmtService.GetCurrentPatient();
            Patients = Sort(_wmtService.GetAllPatients());
            SelectedPatient = current == null ? null : Patients.FirstOrDefault(p => p.Id == current.Id);
        }

        private void ShowResult(WmtResult result)
        {
            RefreshPatients();
            // With no result, or with no current patient found, the result selection stays
            // cleared. If the patient has no result with that Id, FirstOrDefault gives null.
            if (result != null && _selectedPatient != null)
            {
                SelectedTestResult = _selectedPatient.WmtResults.FirstOrDefault(r => r.Id == result.Id);
            }
        }

        private ObservableCollection<Patient> Sort(IEnumerable<Patient> patients)
        {
            IComparer sorter;
            // FirstTestDate passes true and LastName sorts by name; every other mode, including
            // the field's starting value, falls to the default branch and passes false.
            switch (_sortMode)
            {
                case PatientSortModes.FirstTestDate:
                    sorter = new PatientTestDateSorter(true);
                    break;
                case PatientSortModes.LastName:
                    sorter = new PatientNameSorter();
                    break;
                default:
                    sorter = new PatientTestDateSorter(false);
                    break;
            }
            // ArrayList is used because the sorters are non-generic IComparer. Its Sort is not
            // stable, so patients that compare equal can come out in any order.
            var list = new ArrayList(patients.ToList());
            list.Sort(sorter);
            return new ObservableCollection<Patient>(list.Cast<Patient>());
        }

        /// <summary>
        /// Shows the window modally with the locator's view model as its DataContext.
        /// </summary>
        private bool? ShowDialog<TViewModel>(Window view) where TViewModel : ViewModelBase
        {
            // Returns the dialog's result, which every caller in this class ignores. The locator
            // hands out one cached instance per type, so the same view model is reused each time a
            // screen opens.
            return _dialogService.ShowDialog(ServiceLocator.Current.GetInstance<TViewModel>(), view);
        }

        /// <summary>
        /// Resumes the selected result if it is unfinished, else starts a new one in the default
        /// language, and runs the plug-in in the test window.
        /// </summary>
        private void StartTest()
        {
            if (_selectedPatient == null)
            {
                return;
            }

            WmtResult result = _selectedTestResult;
            // A selected result counts as unfinished when NextSubtest is not Finished, and its
            // subtest scores are loaded so the test can resume. A null or finished selection
            // instead adds a new result for the patient, and the object AddResult returns is the
            // one used.
            if (result != null && result.NextSubtest != WmtSubtestNames.Finished)
            {
                result = _wmtService.LoadSubtestScores(result);
            }
            else
            {
                result = _wmtService.AddResult(new WmtResult(_selectedPatient, _wmtService.GetDefaultLanguage()));
            }
            // The shared result is set directly instead of through SelectedTestResult, so the list
            // selection only changes when ShowResult runs after the window closes.
            WmtResultInstance.Instance.WmtResult = result;

            if (!_wmtService.FastMode)
            {
                // Keys are trapped only for a full-screen run. TestViewModel's ClosingCommand
                // calls AllowKeys when the test window closes.
                _keyHookManager.TrapKeys();
            }
            ShowDialog<TestViewModel>(new TestView());
            // ShowDialog blocks until the test window closes. This call then reloads the list and
            // selects the result that was run, found again by Id.
            ShowResult(result);
        }

        /// <summary>
        /// Writes every result of every patient, one row each, in the export's column layout.
        /// </summary>
        public void ExportResults(string csvFile)
        {
            // Loaded into the same context, the diagnoses fill in the patients' Diagnosis and
            // SubDiagnosis, as the change patient screen does.
            _wmtService.GetAllDiagnosesSortedById();
            // Each result gives one ExportWmt row, and a patient with no results adds no rows.
            // Results are reached only through patients, so results linked to no patient, as a
            // patient delete leaves them, are not exported.
            IEnumerable<ExportWmt> rows = _wmtService.GetAllPatients()
                .SelectMany(p => p.WmtResults)
                .Select(r => new ExportWmt(r));

            // Any exception here reaches the caller; ExportCommand catches it and shows it. The
            // csv writer is disposed before the stream writer.
            using (var writer = new StreamWriter(csvFile))
            using (var csv = new CsvWriter(writer))
            {
                // The map is registered before WriteRecords so its column layout is used instead
                // of the default one taken from the properties.
                csv.Configuration.RegisterClassMap<ExportWmtMap>();
                csv.WriteRecords(rows);
            }
        }
        #endregion

        #region Commands
        private RelayCommand _loadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand ?? (_loadedCommand = new RelayCommand(
                    () =>
                    {
                        // The license status is read from RegCodeViewModel, which comes from the
                        // locator, and turned into text with ToString.
                        LicenseStatus = ServiceLocator.Current.GetInstance<RegCodeViewModel>().LicenseStatus.ToString();
                        ICheckRegistration registration = new CheckRegistration();
                        PsychName = LicensedToString + registration.GetUntrimmedPsychName();
                        // Patients stays empty until this first load.
                        RefreshPatients();
                    }));
            }
        }

        private RelayCommand _newPatientCommand;
        public RelayCommand NewPatientCommand
        {
            get
            {
                return _newPatientCommand ?? (_newPatientCommand = new RelayCommand(
                    () =>
                    {
                        // AddPatient makes the new patient current, so it is selected afterwards.
                        ShowDialog<NewPatientViewModel>(new NewPatientView());
                        RefreshPatients();
                    }));
            }
        }

        private RelayCommand _changePatientCommand;
        public RelayCommand ChangePatientCommand
        {
            get
            {
                return _changePatientCommand ?? (_changePatientCommand = new RelayCommand(
                    () =>
                    {
                        // With no patient selected there is nothing to change, so the command does
                        // nothing.
                        if (_selectedPatient == null) return;
                        ShowDialog<ChangePatientViewModel>(new ChangePatientView());
                        RefreshPatients();
                    }));
            }
        }

        private RelayCommand _deletePatientCommand;
        public RelayCommand DeletePatientCommand
        {
            get
            {
                return _deletePatientCommand ?? (_deletePatientCommand = new RelayCommand(
                    () =>
                    {
                        if (_selectedPatient == null) return;
                        // Every answer except Yes, closing the box included, cancels the delete.
                        if (_dialogService.ShowMessageBox("Delete " + _selectedPatient.FullName + "? The patient's test results are not deleted: they stay in the database, linked to no patient.",
                                "Delete Patient", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                        {
                            return;
                        }
                        try
                        {
                            _wmtService.DeletePatient(_selectedPatient);
                        }
                        catch (Exception ex)
                        {
                            _dialogService.ShowAndLogError("Error deleting patient", ex);
                        }
                        // This runs even when the delete failed, so the list always shows what the
                        // database now holds.
                        Patients = Sort(_wmtService.GetAllPatients());
                        // This also sets the service's current patient to null and clears the
                        // selected result.
                        SelectedPatient = null;
                    }));
            }
        }

        private RelayCommand _startTestCommand;
        public RelayCommand StartTestCommand
        {
            get
            {
                return _startTestCommand ?? (_startTestCommand = new RelayCommand(
                    () =>
                    {
                        // FastMode is reset so that a fast mode set by an earlier oral WMT run
                        // doesn't carry over; key trapping in StartTest and TestViewModel's
                        // IsFullScreen both depend on it.
                        _wmtService.FastMode = false;
                        StartTest();
                    }));
            }
        }

        private RelayCommand _oralWmtCommand;
        public RelayCommand OralWmtCommand
        {
            get
            {
                return _oralWmtCommand ?? (_oralWmtCommand = new RelayCommand(
                    () =>
                    {
                        if (_selectedPatient == null) return;
                        // FastMode is cleared before the screen opens, so only a FastModeMessage
                        // sent while the screen is open can set it (see the constructor).
                        _wmtService.FastMode = false;
                        ShowDialog<OralWmtViewModel>(new OralWmtView());
                        // The screen's fast mode button closes it and runs the test instead.
                        if (_wmtService.FastMode)
                        {
                            StartTest();
                        }
                        else
                        {
                            // Otherwise the list is reloaded and whatever result the shared
                            // instance holds, if any, is selected again by Id.
                            ShowResult(WmtResultInstance.Instance.WmtResult);
                        }
                    }));
            }
        }

        private RelayCommand _reportBuilderCommand;
        public RelayCommand ReportBuilderCommand
        {
            get
            {
                return _reportBuilderCommand ?? (_reportBuilderCommand = new RelayCommand(
                    () =>
                    {
                        // The report, chart and timing screens need a selected result; with none,
                        // the command does nothing.
                        if (_selectedTestResult == null) return;
                        ShowDialog<ReportBuilderViewModel>(new ReportBuilderView());
                    }));
            }
        }

        private RelayCommand _perQuestionReportCommand;
        public RelayCommand PerQuestionReportCommand
        {
            get
            {
                return _perQuestionReportCommand ?? (_perQuestionReportCommand = new RelayCommand(
                    () =>
                    {
                        if (_selectedTestResult == null) return;
                        ShowDialog<PerQuestionReportBuilderViewModel>(new PerQuestionReportBuilderView());
                    }));
            }
        }

        private RelayCommand _chartBuilderCommand;
        public RelayCommand ChartBuilderCommand
        {
            get
            {
                return _chartBuilderCommand ?? (_chartBuilderCommand = new RelayCommand(
                    () =>
                    {
                        if (_selectedTestResult == null) return;
                        ShowDialog<ChartBuilderViewModel>(new ChartBuilderView());
                    }));
            }
        }

        private RelayCommand _timingInfoCommand;
        public RelayCommand TimingInfoCommand
        {
            get
            {
                return _timingInfoCommand ?? (_timingInfoCommand = new RelayCommand(
                    () =>
                    {
                        if (_selectedTestResult == null) return;
                        ShowDialog<TimingInfoViewModel>(new TimingInfoView());
                    }));
            }
        }

        private RelayCommand _delayCountdownCommand;
        public RelayCommand DelayCountdownCommand
        {
            get
            {
                return _delayCountdownCommand ?? (_delayCountdownCommand = new RelayCommand(
                    () =>
                    {
                        // Not modal, so the main window stays usable during the delay.
                        _dialogService.ShowWindow(ServiceLocator.Current.GetInstance<CountdownViewModel>(), new CountdownView());
                    }));
            }
        }

        private RelayCommand _selectBaseGroupCommand;
        public RelayCommand SelectBaseGroupCommand
        {
            get
            {
                return _selectBaseGroupCommand ?? (_selectBaseGroupCommand = new RelayCommand(
                    () => ShowDialog<SelectBaseGroupViewModel>(new SelectBaseGroupView())));
            }
        }

        private RelayCommand _dummyNamesCommand;
        public RelayCommand DummyNamesCommand
        {
            get
            {
                return _dummyNamesCommand ?? (_dummyNamesCommand = new RelayCommand(
                    () => ShowDialog<ModifyDummyNamesViewModel>(new ModifyDummyNamesView())));
            }
        }

        private RelayCommand _addLanguagesCommand;
        public RelayCommand AddLanguagesCommand
        {
            get
            {
                return _addLanguagesCommand ?? (_addLanguagesCommand = new RelayCommand(
                    () => ShowDialog<AddLanguagesViewModel>(new AddLanguagesView())));
            }
        }

        private RelayCommand _changeLanguageCommand;
        public RelayCommand ChangeLanguageCommand
        {
            get
            {
                return _changeLanguageCommand ?? (_changeLanguageCommand = new RelayCommand(
                    () => ShowDialog<ChangeLanguageViewModel>(new ChangeLanguageView())));
            }
        }

        private RelayCommand _preferencesCommand;
        public RelayCommand PreferencesCommand
        {
            get
            {
                return _preferencesCommand ?? (_preferencesCommand = new RelayCommand(
                    () => ShowDialog<PreferencesViewModel>(new PreferencesView())));
            }
        }

        private RelayCommand _changePasswordCommand;
        public RelayCommand ChangePasswordCommand
        {
            get
            {
                return _changePasswordCommand ?? (_changePasswordCommand = new RelayCommand(
                    () => ShowDialog<ChangePasswordViewModel>(new ChangePasswordView())));
            }
        }

        private RelayCommand _aboutCommand;
        public RelayCommand AboutCommand
        {
            get
            {
                return _aboutCommand ?? (_aboutCommand = new RelayCommand(
                    () => ShowDialog<AboutViewModel>(new AboutView())));
            }
        }

        private RelayCommand _importCommand;
        public RelayCommand ImportCommand
        {
            get
            {
                return _importCommand ?? (_importCommand = new RelayCommand(
                    () =>
                    {
                        // A null path ends the command before the import service or the import
                        // screen is touched.
                        string csvFile = _dialogService.OpenFileDialog(".csv", "CSV Files|*.csv");
                        if (csvFile == null) return;
                        // The path is given to the import service before the import screen opens,
                        // so the screen works on this file.
                        _importService.CsvFile = csvFile;
                        ShowDialog<ImportViewModel>(new ImportView());
                        // The list is reloaded so imported patients show up after the screen
                        // closes.
                        RefreshPatients();
                    }));
            }
        }

        private RelayCommand _exportCommand;
        public RelayCommand ExportCommand
        {
            get
            {
                return _exportCommand ?? (_exportCommand = new RelayCommand(
                    () =>
                    {
                        // The platform's save dialog is built here instead of through the dialog
                        // service. It opens in WmtBackupFolder.
                        var dialog = new Microsoft.Win32.SaveFileDialog
                        {
                            DefaultExt = ".csv",
                            Filter = "CSV Files|*.csv",
                            InitialDirectory = Settings.Default.WmtBackupFolder
                        };
                        // ShowDialog returns a nullable bool, and only true, a confirmed file
                        // name, goes on to export.
                        if (dialog.ShowDialog() != true) return;
                        try
                        {
                            ExportResults(dialog.FileName);
                        }
                        catch (Exception ex)
                        {
                            _dialogService.ShowAndLogError("Error exporting the test results", ex);
                        }
                    }));
            }
        }

        private RelayCommand _backupCommand;
        public RelayCommand BackupCommand
        {
            get
            {
                return _backupCommand ?? (_backupCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // The confirmation appears only when BackupDB returns true; false
                            // shows nothing. The folder in the message is taken from the settings,
                            // not from BackupDB.
                            if (_wmtService.BackupDB())
                            {
                                _dialogService.ShowMessageBox("The database was backed up to " + Settings.Default.ValrelioBackupFolder,
                                    "Backup", MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                        catch (Exception ex)
                        {
                            _dialogService.ShowAndLogError("Error backing up the database", ex);
                        }
                    }));
            }
        }
        #endregion
    }
}
