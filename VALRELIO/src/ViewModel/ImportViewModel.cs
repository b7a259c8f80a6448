/*
 * Imports patients and their memory test results from a CSV file into the service layer on a
 * background task, reporting progress and letting the user cancel or close the dialog mid-import.
 * LoadedCommand stores the view, loads the known patients and starts ExecuteImportCommand, which
 * creates a fresh cancellation source and runs ImportFromCsv on a task. ImportFromCsv reads each
 * row, matches or adds the patient in Patients and, when an IR score is present, attaches a new
 * result. StopIfCanceled is polled before and during the row loop. A continuation runs
 * TaskFinished, which sets the final status and closes the view on the UI thread.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Services;
using log4net;

namespace VALRELIO.ViewModel
{
    public class ImportViewModel : ViewModelBase
    {
        #region Members
        /// <summary>
        /// Service used to load patients, the default language and the diagnoses, and to add and
        /// update patients.
        /// </summary>
        private readonly IWmtService _wmtService;
        /// <summary>
        /// Supplies the path of the CSV file to import through its CsvFile property.
        /// </summary>
        private readonly IImportService _importService;
        private readonly IValrelioDialogService _dialogService;
        /// <summary>
        /// Replaced by ExecuteImportCommand on every run; ExecuteCancel and ClosingCommand cancel
        /// it from the UI thread.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Copy of _tokenSource's token, read by the background task through StopIfCanceled and by
        /// TaskFinished to pick the final status.
        /// </summary>
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Running import; ClosingCommand blocks on it so the dialog does not close while rows are
        /// still being written.
        /// </summary>
        private Task<bool> _importTask;
        /// <summary>
        /// Loop counter written only by ImportAsync.
        /// </summary>
        private int ctr = 1;
        private ImportCsv _importCsv;
        /// <summary>
        /// View passed to LoadedCommand; TaskFinished closes it when the import ends.
        /// </summary>
        private ICloseable _view;
        public const string ImportStatusPropertyName = "ImportStatus";

        private ImportStatus _importStatus;

        public ImportStatus ImportStatus
        {
            get { return _importStatus; }
            // Set raises PropertyChanged only when the value actually changes.
            set { Set(() => ImportStatus, ref _importStatus, value); }
        }
        public const string ProgressPropertyName = "Progress";

        private int _progress;

        /// <summary>
        /// Percentage from 0 to 100 of CSV lines processed, set from the background task.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set { Set(() => Progress, ref _progress, value); }
        }

        /// <summary>
        /// Filled by LoadedCommand before the import starts; ImportFromCsv uses it to find existing
        /// patients and appends any new ones.
        /// </summary>
        public ObservableCollection<Patient> Patients { get; set; }

        private RelayCommand<ICloseable> _loadedCommand;

        public RelayCommand<ICloseable> LoadedCommand
        {
            // Created on first access and cached; the lambda is the dialog's startup path, so
            // opening the view starts the import at once.
            get { return _loadedCommand ?? (_loadedCommand = new RelayCommand<ICloseable>((v)=>
                {
                    // Must be stored before the import starts, since TaskFinished closes this view
                    // when the task ends.
                    _view = v;
                    Patients = _wmtService.GetAllPatients();
                    try
                    {
                        // Only errors raised while starting the task land in this catch; errors
                        // inside the task are handled in ImportFromCsv.
                        ExecuteImportCommand();
                    }
                    catch (Exception ex)
                    {
                        _dialogService.ShowAndLogError("Error importing from backup", ex);
                    }

                })); }
        }

        /// <summary>
        /// Runs on the background task; returns false only when cancellation was already requested
        /// before any reading, and true otherwise, including when the loop stops early on cancel or
        /// an exception aborts it.
        /// </summary>
        private bool ImportFromCsv(CancellationToken _cancellationToken, TaskScheduler uISyncContext)
        {
            if (StopIfCanceled())
            {
                return false;
            }

            try
            {
                // Counts every line of the file, header included, so progress can be reported as a
                // fraction of the whole file.
                int totalRows = File.ReadLines(_importService.CsvFile).Count();
                int currentRow = 0;

                using (TextReader reader = new StreamReader(_importService.CsvFile))
                {
                    using (var csvReader = new CsvReader(reader))
                    {
                        var csv = new CsvReader(reader);

                        // One subtest instance of each kind is shared by every score created in
                        // this import.
                        WmtSubtest IR = new WmtSubtest(WmtSubtestNames.IR);
                        WmtSubtest DR = new WmtSubtest(WmtSubtestNames.DR);
                        WmtSubtest CNS = new WmtSubtest(WmtSubtestNames.CNS);
                        WmtSubtest MC = new WmtSubtest(WmtSubtestNames.MC);
                        WmtSubtest PA = new WmtSubtest(WmtSubtestNames.PA);
                        WmtSubtest FR = new WmtSubtest(WmtSubtestNames.FR);
                        WmtSubtest LDFR = new WmtSubtest(WmtSubtestNames.LDFR);

                        Language language = _wmtService.GetDefaultLanguage();

                        // CsvHelper reads the header only when asked; the fields below are read by
                        // their header names.
                        if (csv.Read())
                        {
                            csv.ReadHeader();
                        }

                        // Each pass handles one data row; the cancellation check runs before any
                        // field is read, so a canceled import stops between rows.
                        while (csv.Read())
                        {
                            if (StopIfCanceled())
                            {
                                break;
                            }

                            currentRow++;

                            // Converters turn the text fields into dates, nullable decimals and
                            // nullable doubles; a value that cannot be converted throws and ends
                            // the whole import in the catch below.
                            Contracts.Helpers.DateTimeConverter dateConverter = new Contracts.Helpers.DateTimeConverter();
                            CsvDecimalCultureConverter decConverter = new CsvDecimalCultureConverter();
                            CsvDoubleCultureConverter dblConverter = new CsvDoubleCultureConverter();

                            var lastName = csv.GetField<string>("Last Name");
                            var firstName = csv.GetField<string>("First Name");
                            var gender = csv.GetField<Gender>("Gender", new GenderConverter());
                            var dateOfBirth = csv.GetField<DateTime?>("Date Of Birth", dateConverter);

                            var education = csv.GetField<Education>("Education", new EducationConverter());

                            var testDate = csv.GetField<DateTime?>("Test Date/Time", dateConverter);
                            var diagnosis = csv.GetField<string>("Diagnosis");
                            var subcategoryStr = csv.GetField<string>("Subcategory");
                            var specifyOther = csv.GetField<string>("Specify Other");

                            var irScore = csv.GetField<decimal?>("IR", decConverter);
                            var drScore = csv.GetField<decimal?>("DR", decConverter);
                            var cnsScore = csv.GetField<decimal?>("CNS", decConverter);
                            var mcScore = csv.GetField<decimal?>("MC", decConverter);
                            var paScore = csv.GetField<decimal?>("PA", decConverter);
                            var frScore = csv.GetField<decimal?>("FR", decConverter);
                            var ldfrScore = csv.GetField<decimal?>("LDFR", decConverter);

                            var irRt = csv.GetField<double?>("IR Avg. Response Time (s)", dblConverter);
                            var drRt = csv.GetField<double?>("DR Avg. Response Time (s)", dblConverter);
                            var mcRt = csv.GetField<double?>("MC Avg. Response Time (s)", dblConverter);

                            var pat = new Patient();
                            var patToUpdate = new Patient();

                            // Rows without both first and last name are skipped and only advance
                            // the progress.
                            if (!string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
                            {

                                pat = new Patient();
                                pat.FirstName = firstName;
                                pat.LastName = lastName;

                                Diagnosis diag;
                                SubDiagnosis subDiag;
                                // Looks up the diagnosis and subcategory by exact name; either
                                // stays null when the text matches nothing, and a null leaves the
                                // patient's value untouched.
                                SetDiagnoses(diagnosis, subcategoryStr, out diag, out subDiag);

                                pat.Gender = gender;
                                if (dateOfBirth != null)
                                {
                                    pat.DateOfBirth = new DateOfBirth((DateTime)dateOfBirth);
                                }
                                pat.Education = education;

                                if (diag != null)
                                {
                                    pat.Diagnosis = diag;
                                }
                                if (subDiag != null)
                                {
                                    pat.SubDiagnosis = subDiag;
                                }

                                if (!string.IsNullOrEmpty(specifyOther))
                                {
                                    pat.Specify = specifyOther;
                                }


                                // Contains uses Patient.Equals, so a row for an already known
                                // patient adds no duplicate; only new patients are appended and
                                // passed to AddPatient.
                                if (!Patients.Contains(pat))
                                {
                                    Patients.Add(pat);
                                    _wmtService.AddPatient(pat);
                                }

                                // First cannot come up empty: either an equal patient already
                                // existed or pat was just added, so later rows for the same person
                                // add results to the same instance.
                                patToUpdate = Patients.Where((p) => p.Equals(pat)).First();

                                // A result is created only when the IR score is present; without
                                // it the row only adds or matches the patient.
                                if (irScore != null)
                                {
                                    var wmtResult = new WmtResult(patToUpdate, language);

                                    // IR and DR, CNS, FR and LDFR scores are out of 40; MC and PA
                                    // scores are out of 20.
                                    wmtResult.OralSubtestScores.Add(new OralSubtestScore(IR, SubtestDivisors.OutOf40) { Score = irScore });
                                    wmtResult.IsIRCompleted = true;
                                    wmtResult.NextSubtest = WmtSubtestNames.DR;

                                    if (testDate != null)
                                    {
                                        wmtResult.TestDate = (DateTime)testDate;
                                    }

                                    // Each score present overwrites NextSubtest, so the last one
                                    // in this order decides it; with IR, DR and MC present it ends
                                    // as PA, and with LDFR present it ends as Finished.
                                    if (drScore != null)
                                    {
                                        wmtResult.OralSubtestScores.Add(new OralSubtestScore(DR, SubtestDivisors.OutOf40) { Score = drScore });
                                        wmtResult.IsDRCompleted = true;
                                        wmtResult.NextSubtest = WmtSubtestNames.MC;
                                    }
                                    // CNS sets the next subtest but sets no completion flag.
                                    if (cnsScore != null)
                                    {
                                        wmtResult.OralSubtestScores.Add(new OralSubtestScore(CNS, SubtestDivisors.OutOf40) { Score = cnsScore });
                                        wmtResult.NextSubtest = WmtSubtestNames.MC;
                                    }
                                    if (mcScore != null)
                                    {
                                        wmtResult.OralSubtestScores.Add(new OralSubtestScore(MC, SubtestDivisors.OutOf20) { Score = mcScore });
                                        wmtResult.IsMCCompleted = true;
                                        wmtResult.NextSubtest = WmtSubtestNames.PA;
                                    }
                                    if (paScore != null)
                                    {
                                        wmtResult.OralSubtestScores.Add(new OralSubtestScore(PA, SubtestDivisors.OutOf20) { Score = paScore });
                                        wmtResult.IsPACompleted = true;
                                        wmtResult.NextSubtest = WmtSubtestNames.FR;
                                    }
                                    if (frScore != null)
                                    {
                                        wmtResult.OralSubtestScores.Add(new OralSubtestScore(FR, SubtestDivisors.OutOf40) { Score = frScore });
                                        wmtResult.IsFRCompleted = true;
                                        wmtResult.NextSubtest = WmtSubtestNames.LDFR;
                                    }
                                    if (ldfrScore != null)
                                    {
                                        wmtResult.OralSubtestScores.Add(new OralSubtestScore(LDFR, SubtestDivisors.OutOf40) { Score = ldfrScore });
                                        wmtResult.IsLDFRCompleted = true;
                                        wmtResult.NextSubtest = WmtSubtestNames.Finished;
                                    }

                                    if (irRt != null)
                                    {
                                        wmtResult.IRAvgRT = irRt;
                                    }

                                    if (drRt != null)
                                    {
                                        wmtResult.DRAvgRT = drRt;
                                    }

                                    if (mcRt != null)
                                    {
                                        wmtResult.MCAvgRT = mcRt;
                                    }
                                    // Scoring runs after every available score and response time
                                    // has been attached.
                                    wmtResult.CalculateScore();
                                    patToUpdate.WmtResults.Add(wmtResult);
                                    
                                    // The patient is written once per row with its new result.
                                    _wmtService.UpdateEntity(patToUpdate);


                                }
                            } // if not null for first/last name

                            // Update GUI Progress...
                            double percent = ((double)currentRow / totalRows) * 100;
                            // Example: with 11 lines in the file, the fifth data row gives 5 / 11
                            // * 100 ≈ 45.45, which Convert.ToInt32 rounds to 45.
                            Progress = Convert.ToInt32(percent);
                        } // while reader
                    } // CSV Reader
                } // StreamReader
            }
            catch (Exception ex) // aka - CsvTypeConverterException
            {
                // Any exception ends the loop; rows already processed stay added and updated in
                // the service.
                string msg = "Error Importing: The conversion cannot be performed.  Verify the data you're importing has the same date and time format as your computer";
                Log.Error(msg, ex);
                // The dialog is posted to the UI thread because this code runs on the background
                // task.
                DispatcherHelper.CheckBeginInvokeOnUI(() => _dialogService.ShowErrorMessage(msg, ex));
            }
            return true;

        }

        /// <summary>
        /// Compares names with case-sensitive string equality; if several diagnoses share a name
        /// the last one wins, and the subcategory is searched only inside a matching diagnosis.
        /// </summary>
        private void SetDiagnoses(string diagnosisStr, string subDiagnosisStr, out Diagnosis diagnosis, out SubDiagnosis subDiagnosis)
        {
            diagnosis = null;
            subDiagnosis = null;
            var diags = _wmtService.GetAllDiagnosesSortedById();

            foreach (var diag in diags)
            {
                if (diag.Name.Equals(diagnosisStr))
                {
                    diagnosis = diag;

                    foreach (var subDiag in diag.SubDiagnoses)
                    {
                        if (subDiag.Name.Equals(subDiagnosisStr))
                        {
                            subDiagnosis = subDiag;
                        }
                    }
                }
            }
        }
        
        #endregion // Task Members


        #region ClosingCommand

        private RelayCommand<CancelEventArgs> _closingCommand;

        /// <summary>
        /// ClosingCommand - Cancels the import and waits for it before the dialog closes
        /// </summary>
        public RelayCommand<CancelEventArgs> ClosingCommand
        {
            get
            {
                return _closingCommand
                    ?? (_closingCommand = new RelayCommand<CancelEventArgs>(
                                          (e) =>
                                          {
                                              // When no import was ever started, _tokenSource is
                                              // null and the exception this raises is caught and
                                              // logged inside ExecuteCancel.
                                              ExecuteCancel();
                                              // Give background Task a chance to cancel before closing this dialog...
                                              if ((_tokenSource != null && _tokenSource.IsCancellationRequested) ||
                                                   (_importTask != null && !_importTask.IsCompleted) )
                                              {
                                                  // Holds the close while the UI thread blocks on the
                                                  // task; e.Cancel is reset afterwards so the window
                                                  // still closes once the task has stopped.
                                                  e.Cancel = true;
                                                  WaitCursor.Show();
                                                  _importTask.Wait();
                                                  e.Cancel = false;
                                              }
                                          }));
            }
        }


        #endregion // ClosingCommand

        
        #region ImportCommand

        private RelayCommand _importCommand;

        /// <summary>
        /// ImportCommand - Imports the patients and results from the CSV file
        /// </summary>
        public RelayCommand ImportCommand
        {
            get
            {
                return _importCommand
                    ?? (_importCommand = new RelayCommand(
                    () =>
                    {
                        // Starts a fresh import with a new cancellation source, so an earlier
                        // cancel does not affect it.
                        ExecuteImportCommand();
                    }));
            }
        }


        #endregion // ImportCommand

        /// <summary>
        /// Must run on the UI thread, because it captures the current synchronization context as a
        /// task scheduler.
        /// </summary>
        private void ExecuteImportCommand()
        {
            _tokenSource = new CancellationTokenSource();
            _cancellationToken = _tokenSource.Token;

            Progress = 0;

            if (_tokenSource.IsCancellationRequested)
            {
                MessageBox.Show("Unzipping was already canceled");
                return;
            }

            ImportStatus = ImportStatus.Importing;
            // The Cancel command's availability depends on ImportStatus, so the view must re-query
            // it once the status becomes Importing.
            CancelCommand.RaiseCanExecuteChanged();

            TaskScheduler UISyncContext = TaskScheduler.FromCurrentSynchronizationContext();
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // This is our Background Task
            _importTask = Task.Factory.StartNew<bool>(
                () => { return ImportFromCsv(_cancellationToken, UISyncContext); },
                _cancellationToken);

            // When its finished...
            _importTask.ContinueWith((task) => TaskFinished());

        }

        #region CancelCommand

        private RelayCommand<ICloseable> _cancelCommand;

        /// <summary>
        /// CancelCommand - Cancels importing the file
        /// </summary>
        public RelayCommand<ICloseable> CancelCommand
        {
            get
            {
                return _cancelCommand
                    ?? (_cancelCommand = new RelayCommand<ICloseable>((v) =>
                    {
                        ExecuteCancel();
                        v.Close();
                    },
                    (v) => { return CanExecuteCancel(); }));
            }
        }



        #endregion // CancelCommand

        /// <summary>
        /// Any exception is logged and not rethrown, so closing or canceling the dialog always goes
        /// on.
        /// </summary>
        private void ExecuteCancel()
        {
            try
            {
                _tokenSource.Cancel();
                ImportStatus = ImportStatus.Canceled;
            }
            catch (Exception ex)
            {
                Log.Error("Error in ExecuteCancel", ex);
            }
        }

        private bool CanExecuteCancel()
        {
            // A token from a CancellationTokenSource can always be canceled, so this is false only
            // before the first import or once the status has left Importing.
            return ImportStatus == ImportStatus.Importing &&
                   _cancellationToken.CanBeCanceled;
        }

        /// <summary>
        /// Runs on a thread-pool thread; the chosen status reflects whether cancellation was
        /// requested, not whether rows failed.
        /// </summary>
        private void TaskFinished()
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                ImportStatus = ImportStatus.Canceled;
            }
            else
            {
                ImportStatus = ImportStatus.Done;
            }

            // Closing the view must happen on the UI thread, so it is posted through the
            // dispatcher.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                _view.Close();
            });
        }

        /// <summary>
        /// ImportAsync - Simulates the import process with a counter
        /// </summary>
        /// <param name="_cancellationToken">The _cancellation token.</param>
        /// <param name="uIsyncContext">The u i sync context.</param>
        /// <returns></returns>
        private long ImportAsync(CancellationToken _cancellationToken, TaskScheduler uISyncContext)
        {
            // Returns -1 when canceled before starting and 1 otherwise, even when the loop is
            // stopped by a cancel.
            if (StopIfCanceled())
            {
                return -1;
            }

            Random r = new Random();
            long totCount = 0;
            int numOfChars = 9999999;

            for (ctr = 1; ctr <= numOfChars; ctr++)
            {
                if (StopIfCanceled())
                {
                    break;
                }

                int randomno = r.Next(0, 101); // 100
                totCount += randomno;

                // Example: at ctr 5,000,000 the percent is about 50.00005, reported as 50.
                double percent = ((double)ctr / numOfChars) * 100;
                Progress = Convert.ToInt32(percent);
            }


            return 1;
        }


        /// <summary>
        /// Returns true when cancellation has been requested and false otherwise; the exception is
        /// thrown and caught here only so it can be logged, and never leaves this method.
        /// </summary>
        private bool StopIfCanceled()
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                try
                {
                    _cancellationToken.ThrowIfCancellationRequested();
                    return true;
                }
#pragma warning disable 0168
                catch (OperationCanceledException ex) // We throw this, so we can ignore it (its benign)
                {
                    Log.Info(
                        "NOTE!!! A benign OperationCanceledException was unhandled by user code error might be raised here.",
                        ex);
                    return true;
                }
#pragma warning restore 0168
            }
            else
            {
                return false;
            }
        }

        #region Constructors

        /// <summary>
        /// The three services are injected and kept for the life of the view model; no work starts
        /// until LoadedCommand runs.
        /// </summary>
        public ImportViewModel (IWmtService wmtService, IImportService importService, IValrelioDialogService dialogService)
        {
            _wmtService = wmtService;
            _importService = importService;
            _dialogService = dialogService;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Shared logger named after this class, used by the import and cancel paths.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion


    }
}
