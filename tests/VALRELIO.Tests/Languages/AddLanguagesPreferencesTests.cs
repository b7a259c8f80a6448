/*
 * Drives the language-pack import and the preferences dialog through their view models.
 * AddLanguagesTests zips three one-byte images under a unique language name and adds the pack to
 * the view model. It then runs the unzip by hand, storing one token source in the private fields
 * so that CancelCommand cancels the token UnzipAsync watches. Dispose removes the zip folder and
 * any extracted language folder. PreferencesTests saves two backup folders through OK, reloads the
 * settings into a second view model and resets them at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using Ionic.Zip;
using Moq;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.Languages
{
    /// <summary>
    /// In the database collection for its WPF type names, without which Mono cannot load the view
    /// model's Window-typed command. UnzipAll, which BrowseCommand runs after its file dialog, names
    /// WPF's MessageBox, so Unzip takes its steps: a new token, Unzipping, UnzipAsync, TasksFinished.
    /// </summary>
    [Collection("Database")]
    public class AddLanguagesTests : IDisposable
    {
        /// <summary>
        /// A GUID-based name keeps the extracted folder apart from any real language pack, since
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string _language = "Pack" + Guid.NewGuid().ToString("N");
        private readonly string _zipFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly AddLanguagesViewModel _vm;

        public AddLanguagesTests(DatabaseFixture db)
        {
            // Initialize keeps a dispatcher it already has, so Reset comes first to make it take
            // the current test thread's dispatcher.
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            _vm = new AddLanguagesViewModel();
        }

        public void Dispose()
        {
            Directory.Delete(_zipFolder, true);
            if (Directory.Exists(Path.Combine(StringConstants.BaseWmtAppDataImagesPath, _language)))
                Directory.Delete(Path.Combine(StringConstants.BaseWmtAppDataImagesPath, _language), true);
        }

        private ZipWithProgress MakePack()
        {
            Directory.CreateDirectory(_zipFolder);
            string path = Path.Combine(_zipFolder, _language + ".zip");
            using (var zip = new ZipFile())
            {
                // Three entries mean that each extracted file adds a third to the pack's progress.
                for (int i = 0; i < 3; i++)
                    zip.AddEntry(_language + "/Instructions/" + i + ".png", new byte[] { 1 });
                zip.Save(path);
            }
            var pack = new ZipWithProgress(path);
            _vm.ZipsWithProgress.Add(pack);
            return pack;
        }

        private long Unzip(ZipWithProgress pack)
        {
            var source = new CancellationTokenSource();
            // The source and its token are stored together, so a cancel through the command
            // reaches the token passed to UnzipAsync.
            NonPublic.Set(_vm, "_tokenSource", source);
            NonPublic.Set(_vm, "_cancellationToken", source.Token);
            _vm.UnzipStatus = UnzipStatus.Unzipping;
            // The tests expect 1 for a finished pack and -1 for a cancelled one; TasksFinished
            // then gets that value as a completed task, as if the unzip had run in the background.
            long result = (long)NonPublic.Call(_vm, "UnzipAsync", source.Token, null, pack);
            NonPublic.Call(_vm, "TasksFinished", new List<Task<long>> { Task.FromResult(result) });
            return result;
        }

        private string[] Extracted()
        {
            return Directory.GetFiles(Path.Combine(StringConstants.BaseWmtAppDataImagesPath, _language, "Instructions"));
        }

        [Fact]
        public void Unzip_ExtractsThePackIntoTheImagesFolderAndIsDone()
        {
            ZipWithProgress pack = MakePack();
            Assert.Equal(_language, pack.Language);

            Assert.Equal(1, Unzip(pack));
            Assert.Equal(3, Extracted().Length);
            Assert.Equal(100, pack.Progress);
            Assert.Equal(UnzipStatus.Done, pack.UnzipStatus);
            Assert.Equal(UnzipStatus.Done, _vm.UnzipStatus);
        }

        [Fact]
        public void Cancel_StopsTheUnzipAfterTheCurrentFile()
        {
            ZipWithProgress pack = MakePack();
            bool cancelEnabled = false;
            // CanExecuteChanged can fire more than once, so the |= records whether cancel was
            // enabled at any point.
            _vm.CancelCommand.CanExecuteChanged += (s, e) => cancelEnabled |= _vm.CancelCommand.CanExecute(null);
            // Cancelling on the pack's first property change stops after one file: 1 of 3 gives
            // progress 33, the pack stays Unzipping and the view model reports Canceled.
            pack.PropertyChanged += (s, e) => _vm.CancelCommand.Execute(null);

            Assert.Equal(-1, Unzip(pack));
            Assert.Single(Extracted());
            Assert.Equal(33, pack.Progress);
            Assert.Equal(UnzipStatus.Unzipping, pack.UnzipStatus);
            Assert.Equal(UnzipStatus.Canceled, _vm.UnzipStatus);
            Assert.True(cancelEnabled);
        }
    }

    public class PreferencesTests
    {
        [Fact]
        public void Preferences_OkSavesBothFoldersAndCreatesThem()
        {
            var settings = NonPublic.ProgramSettings;
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var vm = new PreferencesViewModel();
            vm.WmtBackupFolder = Path.Combine(dir, "Backup", "WMT");
            vm.ValrelioBackupFolder = Path.Combine(dir, "Valrelio");
            var view = new Mock<ICloseable>();
            try
            {
                // OK gets the mocked window so the test can check that it was closed.
                vm.OKCommand.Execute(view.Object);
                view.Verify(v => v.Close());
                Assert.True(Directory.Exists(vm.WmtBackupFolder));
                Assert.True(Directory.Exists(vm.ValrelioBackupFolder));

                // Reload drops the in-memory values, so the second view model loads what was
                // actually saved.
                settings.Reload();
                var other = new PreferencesViewModel();
                other.LoadedCommand.Execute(null);
                Assert.Equal(vm.WmtBackupFolder, other.WmtBackupFolder);
                Assert.Equal(vm.ValrelioBackupFolder, other.ValrelioBackupFolder);
            }
            finally
            {
                // Reset puts the defaults back, so the saved folders do not carry over into later
                // runs.
                settings.Reset();
                Directory.Delete(dir, true);
            }
        }
    }
}
