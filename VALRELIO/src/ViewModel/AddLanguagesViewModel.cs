/*
 * Imports language packs from zip files picked by the user, extracting every entry into the shared
 * app-data images folder while tracking per-file progress and an overall status. Browse fills
 * ZipsWithProgress and calls UnzipAll, which starts one background task per zip, all sharing a
 * single cancellation token. Each task ends in TasksFinished, which sets the overall status to
 * Canceled once the token is cancelled, or to Done when every task in the batch has completed.
 * Cancel and Closing both go through ExecuteCancel, and the status setter re-queries both commands
 * on the UI thread whenever the status changes.
 */
namespace VALRELIO.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Ionic.Zip;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Threading;
    using log4net;
    using Microsoft.Win32;
    using ContractsModel = Contracts.Model;
    using VALRELIOProperties = Properties.Settings;
    using VALRELIOResources = Resources.Resources;


    public class AddLanguagesViewModel : ViewModelBase
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Replaced by each UnzipAll. The running tasks and TasksFinished read _cancellationToken
        /// itself rather than the token passed in, so they see the latest batch's token.
        /// </summary>
        CancellationTokenSource _tokenSource;
        CancellationToken _cancellationToken;

        /// <summary>
        /// Holds every task started by the current batch and is cleared by Browse before a new
        /// batch. UnzipAll keeps a separate locked list for its completion checks.
        /// </summary>
        List<Task> _tasks = new List<Task>();
        private ObservableCollection<ContractsModel.ZipWithProgress> _zipsWithProgress = new ObservableCollection<ContractsModel.ZipWithProgress>();

        /// <summary>
        /// The <see cref="UnzipStatus" /> property's name.
        /// </summary>
        public const string UnzipStatusPropertyName = "UnzipStatus";

        private ContractsModel.UnzipStatus _unzipStatus;
        private RelayCommand _browseComand;
        private RelayCommand _cancelCommand;
        private RelayCommand<Window> _loadedCommand;
        private RelayCommand _closingCommand;

        public AddLanguagesViewModel()
        {
            // Starts at Idle; the setter also builds both commands on first use.
            this.UnzipStatus = ContractsModel.UnzipStatus.Idle;
        }

        public ContractsModel.UnzipStatus UnzipStatus
        {
            get
            {
                return _unzipStatus;
            }

            set
            {
                Set(() => UnzipStatus, ref _unzipStatus, value);

                // The unzip tasks set the status too, and these RelayCommands don't re-query on
                // their own.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.BrowseCommand.RaiseCanExecuteChanged();
                    this.CancelCommand.RaiseCanExecuteChanged();
                });
            }
        }

        public ObservableCollection<ContractsModel.ZipWithProgress> ZipsWithProgress
        {
            get { return _zipsWithProgress; }
            set { Set(() => ZipsWithProgress, ref _zipsWithProgress, value); }
        }

        public RelayCommand BrowseCommand
        {
            get
            {
                // Created lazily. A new selection replaces the previous list, and a batch starts
                // only if at least one file was chosen and none is already running.
                return _browseComand ?? (_browseComand = new RelayCommand(
                     () =>
                     {
                         var dialog = new OpenFileDialog();
                         dialog.Title = "Hold The Ctrl Key To Select Multiple Files";
                         dialog.Filter = "Language Zip Files (*.zip)|*.zip";
                         dialog.Multiselect = true;
                         dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

                         var result = dialog.ShowDialog();

                         // ShowDialog returns null or false when the user cancels, which leaves
                         // the list untouched.
                         if (result.HasValue && result.Value)
                         {
                             this.ZipsWithProgress.Clear();
                             foreach (var fileName in dialog.FileNames)
                             {
                                 this.ZipsWithProgress.Add(new ContractsModel.ZipWithProgress(fileName));
                             }

                             if (this.UnzipStatus != ContractsModel.UnzipStatus.Unzipping
                             && this.ZipsWithProgress.Count > 0)
                             {
                                 _tasks.Clear();
                                 this.UnzipAll();
                             }
                         }
                     },
                    () =>
                    {
                        return this.UnzipStatus != ContractsModel.UnzipStatus.Unzipping;
                    }));
            }
        }

        private void UnzipAll()
        {
            // A fresh source for each batch, so cancelling an earlier batch does not stop this
            // one.
            _tokenSource = new CancellationTokenSource();
            _cancellationToken = _tokenSource.Token;

            var tasks = new List<Task<long>>();
            if (_tokenSource.IsCancellationRequested)
            {
                MessageBox.Show("Unzipping was already canceled");
                return;
            }

            this.UnzipStatus = ContractsModel.UnzipStatus.Unzipping;

            // Must run on the UI thread, since it captures the current synchronization context.
            var UISyncContext = TaskScheduler.FromCurrentSynchronizationContext();

            foreach (var zipWithProg in _zipsWithProgress)
            {
                if (_cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // A zip's extract folder is its Language under the images path. Leftover .tmp
                // files there are removed before extraction so they do not collide with new
                // temporary files.
                var baseDir = Path.Combine(Contracts.Resources.StringConstants.BaseWmtAppDataImagesPath, zipWithProg.Language);

                if (Directory.Exists(baseDir))
                {
                    // if we have a directory in the extracted folder of same name as the zip file
                    // delete the temp files first.
                    CleanupTempFiles(baseDir);
                }

                // The task is also given the token, so a cancel before it starts keeps it from
                // running at all; its continuation still runs.
                var task = Task.Factory.StartNew(() => UnzipAsync(_cancellationToken, UISyncContext, zipWithProg), _cancellationToken);

                // Continuations of earlier tasks may already be enumerating this list on pool
                // threads.
                lock (tasks)
                {
                    tasks.Add(task);
                }

                // Runs however the task ends, including faulted or cancelled, so the overall
                // status gets a final check after each zip.
                task.ContinueWith(
                    (Task<long> task1) =>
                    {
                        this.TasksFinished(tasks);
                    }
                );

                _tasks.Add(task);
            }
        }

        /// <summary>
        /// Called once per finished task. For example, with three zips the first two calls find a
        /// task still running and change nothing, while the third finds all completed and sets
        /// Done. A cancel overrides this and yields Canceled.
        /// </summary>
        private void TasksFinished(List<Task<long>> tasks)
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                UnzipStatus = ContractsModel.UnzipStatus.Canceled;
                return;
            }

            bool allFinished = true;
            lock (tasks)
            {
                foreach (var t in tasks)
                {
                    if (!t.IsCompleted)
                    {
                        allFinished = false;
                    }
                }
            }

            if (allFinished)
            {
                UnzipStatus = ContractsModel.UnzipStatus.Done;
            }
        }

        /// <summary>
        /// Zip passwords prevent people from modding the app with their own languages.
        /// </summary>
        long UnzipAsync(CancellationToken token, TaskScheduler uiTask, ContractsModel.ZipWithProgress zipWithProg)
        {
            // If the batch was cancelled before this task got going, no zip is opened. The throw
            // is caught at once and only logged, and -1 is returned.
            if (_cancellationToken.IsCancellationRequested)
            {
                try
                {
                    _cancellationToken.ThrowIfCancellationRequested();
                }
                //Expected to be thrown, but required to be caught since a user function threw this exception.
                catch (OperationCanceledException exc)
                {
                    Log.Info(
                        "NOTE!!!"
                        + "A benign "
                        + "OperationCanceledException was unhandled by user "
                        + "code error might be raised here.",
                        exc);
                }
                return -1;
            }

            // The language password will be attempted first, and then string.empty

            ReadOptions readOptions = new ReadOptions();
            // Per-zip status, kept separate from the overall UnzipStatus.
            zipWithProg.UnzipStatus = ContractsModel.UnzipStatus.Unzipping;

            using (ZipFile zip = ZipFile.Read(zipWithProg.FileName, readOptions))
            {
                int numEntries = zip.Entries.Count;
                double prog = 0;
                int i = 0;

                foreach (ZipEntry ze in zip)
                {
                    // Each entry gets up to five attempts, alternating the fixed password on
                    // attempts 0, 2 and 4 with no password on 1 and 3, and a successful Extract
                    // breaks out. Only IOException is retried; any other exception ends the task
                    // as faulted. An entry that fails all five attempts is still counted in
                    // progress.
                    for (int t = 0; t < 5; t++)
                    {
                        try
                        {
                            zip.Password = t % 2 == 0 ? "ZIP_PASSWORD_PLACEHOLDER" : string.Empty;
                            ze.Extract(Contracts.Resources.StringConstants.BaseWmtAppDataImagesPath, ExtractExistingFileAction.OverwriteSilently);
                            break;
                        }
                        catch (IOException ioe)
                        {
                            Log.Error("Error in unzip async", ioe);
                            // Builds the entry's temporary file path by turning forward slashes
                            // into backslashes and appending ".tmp". Only an "already exists"
                            // message for exactly that path deletes the file before the next
                            // attempt.
                            var existingTmpFile = Path.Combine(Contracts.Resources.StringConstants.BaseWmtAppDataImagesPath, ze.FileName.Replace("/", "\\") + ".tmp");
                            if (ioe.Message.Contains("The file '" + existingTmpFile + "' already exists."))
                            {
                                // Delete file and try again. File may exist from last run.
                                File.Delete(existingTmpFile);
                            }
                            // A short pause between attempts, whatever the error.
                            System.Threading.Thread.Sleep(50);
                        }
                    }
                    i++;
                    // Example: after entry 1 of 8, 12.5 becomes 12, because Convert.ToInt32 rounds
                    // halves to even. An empty zip skips the loop, so there is no division by
                    // zero.
                    prog = (double)i / (double)numEntries * 100;
                    zipWithProg.Progress = Convert.ToInt32(prog);
                    // Checked after each entry, so a cancel stops at an entry boundary. Entries
                    // already extracted stay on disk, and the task returns -1 rather than 1.
                    if (_cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            _cancellationToken.ThrowIfCancellationRequested();
                        }
                        //Expected to be thrown, but required to be caught since a user function threw this exception.
                        catch (OperationCanceledException exc)
                        {
                            Log.Info(
                                "NOTE!!! "
                                + "A benign "
                                + "OperationCanceledException was unhandled by user "
                                + "code error might be raised here.",
                            exc);
                        }
                        return -1;
                    }
                }
            }
            return 1;
        }

        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(
                () =>
                {
                    this.ExecuteCancel();
                },
                () =>
                {
                    return this.CanExecuteCancel();
                }));
            }
        }

        private bool CanExecuteCancel()
        {
            // Before the first batch the token is the default one, which cannot be cancelled. So
            // Cancel stays disabled, and ExecuteCancel is not reached through these commands while
            // the source is still null.
            return this.UnzipStatus == ContractsModel.UnzipStatus.Unzipping 
            && this._cancellationToken.CanBeCanceled;
        }

        public RelayCommand<Window> LoadedCommand
        {
            get
            {
                // Resets the dialog to an empty Idle state each time the window loads; the window
                // argument is not used.
                return _loadedCommand ?? (_loadedCommand = new RelayCommand<Window>(
                    (w) =>
                    {
                        this.ZipsWithProgress.Clear();
                        this.UnzipStatus = ContractsModel.UnzipStatus.Idle;
                    }
                ));
            }
        }

        public RelayCommand ClosingCommand
        {
            get
            {
                return _closingCommand ?? (_closingCommand = new RelayCommand(
                     () =>
                     {
                         // Closing the window while extracting cancels the running batch instead
                         // of leaving it going.
                         if (this.CanExecuteCancel())
                         {
                             this.ExecuteCancel();
                         }
                     }
                 ));
            }
        }

        private void ExecuteCancel()
        {
            try
            {
                // Status goes to Idle at once. Continuations of tasks that finish afterwards then
                // move it to Canceled through TasksFinished.
                _tokenSource.Cancel();
                this.UnzipStatus = ContractsModel.UnzipStatus.Idle;
            }
            catch (Exception e)
            {
                Log.Error("Error in ExecuteCancel", e);
            }
        }

        /// <summary>
        /// Deletes the .tmp files if any of the current zipped files already exist in the app's ExtractedAppData folder.
        /// </summary>
        /// <param name="baseDir">ExtractedAppData/ZipName to look for .tmp file in all subfolders</param>
        long CleanupTempFiles(string baseDir)
        {
            // Ignores baseDir and sweeps the language folder of every listed zip, deleting .tmp
            // files in all subfolders. A file that cannot be deleted is logged and skipped, and
            // the result is always 1.
            foreach (var zipWithProgress in this._zipsWithProgress)
            {
                var languageDir = Path.Combine(
                        Contracts.Resources.StringConstants.BaseWmtAppDataImagesPath
                    , zipWithProgress.Language);

                if (!Directory.Exists(languageDir))
                {
                    continue;
                }

                var filesList = Directory.GetFiles(
                    languageDir
                , "*.tmp"
                , SearchOption.AllDirectories );

                foreach (var fname in filesList)
                {
                    try
                    {
                        File.Delete(fname);
                    }
                    catch (Exception e)
                    {
                        Log.Error("Error in CleanupTempFiles", e);
                    }
                }
            }

            return 1;
        }
    }
}
