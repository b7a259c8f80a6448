/*
 * Runs export, CSV import and database backup end to end against the fixture's database. Export
 * goes through MainViewModel. Import drives ImportViewModel's private steps through NonPublic, in
 * the order its command takes them, with a view that counts closes. Helpers write CSV files under
 * the export header and look patients up by name. Each test tags its names with a random part, so
 * rows left by other runs never match.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CsvHelper;
using GalaSoft.MvvmLight.Threading;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.Services;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.Csv
{
    /// <summary>
    /// Export, import and backup through the program's own classes. The import's dialog service is
    /// reached only on errors, and none of these paths has one.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class CsvImportExportTests
    {
        /// <summary>
        /// Kept for its Directory, where the CSV files, the backups and the database file live.
        /// </summary>
        private readonly DatabaseFixture _db;

        public CsvImportExportTests(DatabaseFixture db)
        {
            _db = db;
        }

        private class View : ICloseable
        {
            /// <summary>
            /// Counts Close calls, so a finished import (one close) can be told from a cancelled
            /// one (two).
            /// </summary>
            public int Closed;

            public void Close()
            {
                Closed++;
            }
        }

        private static string Tag()
        {
            // The first eight hex digits of a new GUID, enough to keep names from earlier runs
            // apart.
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private string WriteFile(params string[] rows)
        {
            // The header comes from CsvHelper with the export's class map, so the written columns
            // line up with what ExportResults produces.
            var header = new StringWriter();
            using (var csv = new CsvWriter(header))
            {
                csv.Configuration.RegisterClassMap<ExportWmtMap>();
                csv.WriteHeader<ExportWmt>();
            }
            string file = Path.Combine(_db.Directory, Tag() + ".csv");
            // Trim drops the header's line ending before the rows are appended.
            File.WriteAllLines(file, new[] { header.ToString().Trim() }.Concat(rows));
            return file;
        }

        /// <summary>
        /// The steps of the import view's Loaded command. Its ExecuteImportCommand holds a message
        /// box that Mono cannot load, so its own steps are taken here: a new token source, Importing,
        /// then ImportFromCsv (the background task) and TaskFinished, with the dispatcher App sets up.
        /// </summary>
        private static ImportViewModel Import(string file, View view, Action<ImportViewModel> onProgress = null)
        {
            IWmtService service = new WmtService();
            var vm = new ImportViewModel(service, new ImportService { CsvFile = file }, null) { Patients = service.GetAllPatients() };
            var source = new CancellationTokenSource();
            // These are the private fields ExecuteImportCommand fills: the view to close, the
            // token source that CancelCommand cancels, and its token.
            NonPublic.Set(vm, "_view", view);
            NonPublic.Set(vm, "_tokenSource", source);
            NonPublic.Set(vm, "_cancellationToken", source.Token);
            vm.ImportStatus = ImportStatus.Importing;
            // The callback runs on each Progress change, which lets the cancel test act partway
            // through the import.
            vm.PropertyChanged += (s, e) => { if (e.PropertyName == ImportViewModel.ProgressPropertyName) onProgress?.Invoke(vm); };
            // Reset comes before Initialize so the helper takes this test thread's dispatcher even
            // if another test initialized it first.
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            // ImportFromCsv is given the token and a null second argument and must return true;
            // TaskFinished then settles the status and the view.
            Assert.True((bool)NonPublic.Call(vm, "ImportFromCsv", source.Token, null));
            NonPublic.Call(vm, "TaskFinished");
            return vm;
        }

        private static Patient Find(string lastName, string firstName)
        {
            IWmtService service = new WmtService();
            service.GetAllDiagnosesSortedById();
            return service.GetAllPatients().SingleOrDefault(p => p.LastName == lastName && p.FirstName == firstName);
        }

        /// <summary>
        /// Once in the culture the tests run in, once in a day-first one.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("en-GB")]
        public void ExportedResults_ImportBackAsTheSamePatientsAndScores(string culture)
        {
            // A null culture keeps the current one; en-GB reads dates day first, so exported dates
            // must round-trip in either culture.
            CultureInfo current = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = culture == null ? current : new CultureInfo(culture);
            try
            {
                ExportAndImportBack();
            }
            finally
            {
                // The old culture is restored in finally so later tests on this thread are not
                // affected.
                CultureInfo.CurrentCulture = current;
            }
        }

        private void ExportAndImportBack()
        {
            string tag = Tag();
            IWmtService service = new WmtService();
            // The diagnosis has at least one sub-diagnosis, so both fields can be compared after
            // import.
            Diagnosis diagnosis = service.GetAllDiagnosesSortedById().First(d => d.SubDiagnoses.Any());
            Patient ann = service.AddPatient(new Patient
            {
                FirstName = "Ann" + tag, LastName = "Exp" + tag, Gender = Gender.Female, DateOfBirth = new DateOfBirth(Month.Apr, 1, 1980),
                Education = Education.CollegeDegree, Diagnosis = diagnosis, SubDiagnosis = diagnosis.SubDiagnoses.First()
            });
            Patient bo = service.AddPatient(new Patient { FirstName = "Bo" + tag, LastName = "Exp" + tag });
            // Ann's result carries five oral scores and two reaction times; Bo's carries only IR,
            // so the export's blanks and ? values get tested.
            var full = new WmtResult(ann, null) { TestDate = new DateTime(2020, 5, 6, 14, 30, 0), IRAvgRT = 1.25, MCAvgRT = 2.5 };
            foreach (var s in new[] { WmtSubtestNames.IR, WmtSubtestNames.DR, WmtSubtestNames.CNS, WmtSubtestNames.MC, WmtSubtestNames.PA })
            {
                full.OralSubtestScores.Add(new OralSubtestScore(new WmtSubtest(s), 2.5m) { Score = 90m });
            }
            var irOnly = new WmtResult(bo, null);
            irOnly.OralSubtestScores.Add(new OralSubtestScore(new WmtSubtest(WmtSubtestNames.IR), 2.5m) { Score = 82.5m });
            foreach (var result in new[] { full, irOnly })
            {
                result.CalculateScore();
                service.AddResult(result);
            }

            string exported = Path.Combine(_db.Directory, tag + ".csv");
            // Exports every patient in the database; the tag filter below keeps only the two rows
            // from this run.
            new MainViewModel(new WmtService(), null, null, null).ExportResults(exported);

            string[] rows = File.ReadAllLines(exported).Where(l => l.StartsWith("Exp" + tag + ",")).ToArray();
            Assert.Equal(2, rows.Length);
            // Ann's row holds the five 90s, blanks for FR and LDFR, then the IR and MC times; Bo's
            // unset gender, birth date and education export as ?.
            Assert.Contains(rows, r => r.StartsWith("Exp" + tag + ",Ann" + tag + ",Female,") && r.Contains(",90,90,90,90,90,,,1.25,,2.5"));
            Assert.Contains(rows, r => r.StartsWith("Exp" + tag + ",Bo" + tag + ",?,?,?,") && r.Contains(",?,?,,82.5,"));

            // Imported twice under new names: the second time each row finds its patient.
            string file = WriteFile(rows.Select(r => "Imp" + r.Substring(3)).ToArray());
            var view = new View();
            // The first run creates the patients; only the second run's view is checked, and it
            // must be closed once with status Done.
            Import(file, new View());
            ImportViewModel vm = Import(file, view);
            Assert.Equal(new object[] { ImportStatus.Done, 1 }, new object[] { vm.ImportStatus, view.Closed });

            Patient annBack = Find("Imp" + tag, "Ann" + tag);
            Assert.Equal(new object[] { Gender.Female, new DateOfBirth(Month.Apr, 1, 1980), Education.CollegeDegree, diagnosis.Name, diagnosis.SubDiagnoses.First().Name },
                new object[] { annBack.Gender, annBack.DateOfBirth, annBack.Education, annBack.Diagnosis.Name, annBack.SubDiagnosis.Name });
            // Two results: one from each import, both on the patient the second run found.
            Assert.Equal(2, annBack.WmtResults.Count);
            WmtResult back = annBack.WmtResults.First();
            // Scores of 90 come back as 0.9 ratios; FR, the first subtest with no score, is next,
            // and PA counts as completed.
            Assert.Equal(new object[] { full.TestDate, 0.9m, 0.9m, 0.9m, null, WmtSubtestNames.FR, true, 1.25, 2.5 },
                new object[] { back.TestDate, back.IRScoreRatio, back.CNSScoreRatio, back.PAScoreRatio, back.FRScoreRatio, back.NextSubtest, back.IsPACompleted, back.IRAvgRT, back.MCAvgRT });

            Patient boBack = Find("Imp" + tag, "Bo" + tag);
            // Bo's ? fields read back as no selection or null, 82.5 as 0.825, and DR, the first
            // unscored subtest, is next.
            Assert.Equal(new object[] { Gender.NoSelection, null, Education.NoSelection, null, 0.825m, WmtSubtestNames.DR },
                new object[] { boBack.Gender, boBack.DateOfBirth, boBack.Education, boBack.Diagnosis, boBack.WmtResults.First().IRScoreRatio, boBack.WmtResults.First().NextSubtest });
        }

        [Fact]
        public void Import_BadDates_AreLeftOutAndTheRowIsKept()
        {
            string tag = Tag();
            // Month 31 and month 13 are invalid whether read day first or month first, so neither
            // date parses in any culture, yet the row must still import.
            Import(WriteFile("Bad" + tag + ",Cy,Male,31/31/1980,?,13/13/2020,?,?,,90,,,,,,,,,"), new View());

            Patient patient = Find("Bad" + tag, "Cy");
            Assert.Null(patient.DateOfBirth);
            Assert.Equal(0.9m, patient.WmtResults.Single().IRScoreRatio);
            // The unparsed test date is dropped, leaving a year other than 2020.
            Assert.NotEqual(2020, patient.WmtResults.Single().TestDate.Year);
        }

        [Fact]
        public void Import_CancelledAfterTheFirstRow_KeepsThatRowOnly()
        {
            string tag = Tag();
            string file = WriteFile("Can" + tag + ",Di,?,?,?,,?,?,,90,,,,,,,,,", "Can" + tag + ",Ed,?,?,?,,?,?,,90,,,,,,,,,");
            var view = new View();
            // Cancelling on the first progress change stops the import after its first row; the
            // view is closed twice, once more than on a normal finish.
            ImportViewModel import = Import(file, view, vm => vm.CancelCommand.Execute(view));

            Assert.Equal(2, view.Closed);
            Assert.Equal(ImportStatus.Canceled, import.ImportStatus);
            Assert.NotNull(Find("Can" + tag, "Di"));
            Assert.Null(Find("Can" + tag, "Ed"));
        }

        [Fact]
        public void BackupDB_Twice_KeepsBothCopies()
        {
            string folder = Path.Combine(_db.Directory, "Backup");
            // Points the program's backup folder setting into the fixture's directory, so the
            // copies land where the test can count them.
            var settings = NonPublic.ProgramSettings;
            settings["ValrelioBackupFolder"] = folder;
            IWmtService service = new WmtService();
            service.GetAllPatients();

            // Two backups in a row must leave two separate files, each as large as the live
            // database file.
            Assert.True(service.BackupDB());
            Assert.True(service.BackupDB());

            string[] copies = Directory.GetFiles(folder, "Valrelio-*.sdf");
            Assert.Equal(2, copies.Length);
            Assert.All(copies, c => Assert.Equal(new FileInfo(Path.Combine(_db.Directory, "Valrelio.sdf")).Length, new FileInfo(c).Length));
        }
    }
}
