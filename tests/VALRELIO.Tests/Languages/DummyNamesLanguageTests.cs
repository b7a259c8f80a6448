/*
 * Checks the dummy-name editor, the language switch and the image check against the test database.
 * Add and Remove stage a change by setting NewName or SelectedDummyName and running a command. OK
 * writes the staged lists and Cancel reloads them. Names reads through a fresh WmtService, so it
 * sees only what was saved and not the test service's context. MakeImages writes one-byte PNGs for
 * a language so that CheckWmtImages accepts it, and each test deletes that folder in a finally
 * block.
 */
using System.IO;
using System.Linq;
using Moq;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Model;
using VALRELIO.ViewModel;
using WMT.ViewModel;
using Xunit;

namespace VALRELIO.Tests.Languages
{
    /// <summary>
    /// The program's WmtService is the one IWmtService of the locator, as ViewModelLocator registers it.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class DummyNamesLanguageTests
    {
        private readonly WmtService _service = new WmtService();

        public DummyNamesLanguageTests(DatabaseFixture db)
        {
            // Registering the test's own service means that view models resolved through the
            // locator share its context with the ones built here.
            Locator.Register<IWmtService>(() => _service);
        }

        private ModifyDummyNamesViewModel LoadedDummyNames()
        {
            // Each call builds and loads a new view model, so its list shows the database as it is
            // at that moment.
            var vm = new ModifyDummyNamesViewModel(_service);
            vm.LoadedCommand.Execute(null);
            return vm;
        }

        private static void Add(ModifyDummyNamesViewModel vm, string name)
        {
            vm.NewName.Name = name;
            vm.AddNameCommand.Execute(null);
        }

        private static void Remove(ModifyDummyNamesViewModel vm, string name)
        {
            vm.SelectedDummyName = vm.DummyNames.Single(d => d.Name == name);
            vm.RemoveNameCommand.Execute(null);
        }

        private static string[] Names(Language language)
        {
            return new WmtService().GetDummyNames(language).Select(d => d.Name).ToArray();
        }

        [Fact]
        public void DummyNames_AddedNameIsSavedShownByThePlugInAndRemoved()
        {
            var vm = LoadedDummyNames();
            Add(vm, "Lang Memory Test");
            // The staged entry must carry the view model's selected language instance itself, not
            // a copy.
            var added = (WmtDummyName)vm.AddedDummyNames.Single();
            Assert.Same(vm.SelectedLanguage, added.Language);

            // OK's AddDummyName first draws the name's image with WPF, which Mono has not; this is its database part.
            var context = (ValrelioContext)NonPublic.Get(_service, "context");
            context.DummyNames.Add(added);
            _service.SaveChanges();
            Assert.Contains("Lang Memory Test", Names(vm.SelectedLanguage));

            // The screen gets its language only through the shared result instance, so that
            // instance is set before the view model is built.
            WmtResultInstance.Instance.WmtResult = new WmtResult(null, vm.SelectedLanguage);
            var screen = new DummyNamesViewModel();
            Assert.Contains(screen.ImageUriString, screen.DummyNames.Select(d => d.GetImageUriString()));
            Assert.Contains(Path.Combine(StringConstants.BaseWmtAppDataImagesPath, vm.SelectedLanguage.Name, "DummyNames", "Lang Memory Test.png"),
                screen.DummyNames.Select(d => d.GetImageUriString()));

            // A fresh load shows the saved name, so removing it stages a deletion for OK to write.
            vm = LoadedDummyNames();
            Remove(vm, "Lang Memory Test");
            var view = new Mock<ICloseable>();
            vm.OKCommand.Execute(view.Object);
            view.Verify(v => v.Close());
            Assert.DoesNotContain("Lang Memory Test", Names(vm.SelectedLanguage));
            Assert.DoesNotContain("Lang Memory Test", vm.DummyNames.Select(d => d.Name));
        }

        [Fact]
        public void DummyNames_ReaddingARemovedNameKeepsIt_AndCancelReloads()
        {
            var vm = LoadedDummyNames();
            string saved = vm.DummyNames.First().Name;
            int count = vm.DummyNames.Count;

            // Removing a saved name and adding it back cancel each other out: neither staged list
            // holds it.
            Remove(vm, saved);
            Add(vm, saved);
            Assert.Empty(vm.AddedDummyNames);
            Assert.Empty(vm.DeletedDummyNames);
            Add(vm, "Lang Unsaved");
            // An unsaved name that is removed leaves the added list instead of being staged as a
            // deletion, so adding it again leaves one entry.
            Remove(vm, "Lang Unsaved");
            Add(vm, "Lang Unsaved");
            Assert.Equal("Lang Unsaved", vm.AddedDummyNames.Single().Name);
            // A name added twice, then one of them removed, stays staged once.
            Add(vm, "Lang Unsaved");
            // The second copy is removed by selection, because Remove's Single would fail with two
            // equal names.
            vm.SelectedDummyName = vm.DummyNames.Last();
            vm.RemoveNameCommand.Execute(null);
            Assert.Equal("Lang Unsaved", vm.AddedDummyNames.Single().Name);

            var view = new Mock<ICloseable>();
            // Cancel must close the view, drop what was staged and reload, so both the list and
            // the database keep the original count.
            vm.CancelCommand.Execute(view.Object);
            view.Verify(v => v.Close());
            Assert.Equal(count, vm.DummyNames.Count);
            Assert.Empty(vm.AddedDummyNames);
            Assert.Equal(count, Names(vm.SelectedLanguage).Length);
        }

        /// <summary>
        /// A PNG of one byte for each word of each question in each subtest folder, and the instruction
        /// images; the folders are named as CheckWmtImages names them.
        /// </summary>
        private string MakeImages(string language)
        {
            string dir = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, language);
            // The folder is deleted when the test ends, so the test refuses to write into one that
            // already exists.
            Assert.False(Directory.Exists(dir), "A real image pack stands in " + dir + "; the test would delete it.");
            foreach (var name in new[] { "DRInstructions", "FRInstructions", "IRDRInstructions", "IRInstructions", "LDFRInstructions",
                "ListPresentationInstructions", "ListPresentationInstructions2", "MCInstructions", "MCTestInstructions", "PAInstructions", "Password" })
            {
                Write(Path.Combine(dir, "Instructions\\"), name);
            }
            // Five subtest folders, each holding one image per question item named QNum_item, so
            // each folder holds nine images per question.
            foreach (var folder in new[] { "ListPresentation\\", "IRDR\\", "MC\\", "PA\\", "FR\\" })
            {
                foreach (var q in ((IWmtService)_service).GetQsSortedByQNum())
                {
                    foreach (var item in new[] { q.Prompt, q.Target, q.Foil, q.TFoil, q.DFoil, q.DTFoil, q.Bizarre, q.Extra1, q.Extra2 })
                    {
                        Write(Path.Combine(dir, folder), q.QNum + "_" + item.Item);
                    }
                }
            }
            return dir;
        }

        private static void Write(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, name + ".png"), new byte[] { 1 });
        }

        [Fact]
        public void ChangeLanguage_SavesTheDefaultLanguage()
        {
            var vm = new ChangeLanguageViewModel(_service, null);
            vm.LoadedCommand.Execute(null);
            // The test database holds 18 languages, and exactly one of them starts as the default.
            Assert.Equal(18, vm.Languages.Count);
            Language before = vm.SelectedLanguage;
            Assert.True(before.IsDefault);
            // The images are written first because the check on the language must pass before OK
            // changes the default.
            string dir = MakeImages("Danish");
            try
            {
                vm.SelectedLanguage = vm.Languages.Single(l => l.Name == "Danish");
                var view = new Mock<ICloseable>();
                vm.OKCommand.Execute(view.Object);
                view.Verify(v => v.Close());
                Assert.Equal("Danish", new WmtService().GetDefaultLanguage().Name);
            }
            finally
            {
                Directory.Delete(dir, true);
                // The previous default is restored so that later tests see the seeded state.
                _service.SetDefaultLanguage(before);
            }
            Assert.Equal(before.Name, new WmtService().GetDefaultLanguage().Name);

            // With no default language stored, the check fails and nothing is changed.
            before.IsDefault = false;
            _service.SaveChanges();
            try
            {
                Assert.Null(_service.SetDefaultLanguage(vm.Languages.Single(l => l.Name == "Danish")));
            }
            finally
            {
                before.IsDefault = true;
                _service.SaveChanges();
            }
            Assert.Equal(before.Name, new WmtService().GetDefaultLanguage().Name);
        }

        [Fact]
        public void CheckWmtImages_RefusesALanguageWithAMissingOrEmptyImage()
        {
            Language danish = _service.GetAllLanguages().Single(l => l.Name == "Danish");
            string dir = MakeImages("Danish");
            try
            {
                Assert.True(new CheckWmtImages(danish).AllImagesPresent());
                WmtQ q = ((IWmtService)_service).GetQsSortedByQNum().Last();
                string word = Path.Combine(dir, "FR\\", q.QNum + "_" + q.Target.Item + ".png");
                // Each step removes one more thing (an empty word image, then the file itself, a
                // whole subtest folder, an instruction image), and every one of these states must
                // be refused.
                File.WriteAllBytes(word, new byte[0]);
                Assert.False(new CheckWmtImages(danish).AllImagesPresent());
                File.Delete(word);
                Assert.False(new CheckWmtImages(danish).AllImagesPresent());
                Directory.Delete(Path.Combine(dir, "MC\\"), true);
                Assert.False(new CheckWmtImages(danish).AllImagesPresent());
                File.Delete(Path.Combine(dir, "Instructions\\", "Password.png"));
                Assert.False(new CheckWmtImages(danish).AllImagesPresent());
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            // The refusal then shows CheckWmtImages.ErrorMessage in a WPF message box, which Mono cannot load.
            var vm = new ChangeLanguageViewModel(_service, null);
            vm.LoadedCommand.Execute(null);
            string before = vm.SelectedLanguage.Name;
            vm.SelectedLanguage = vm.Languages.Single(l => l.Name == "Danish");
            var view = new Mock<ICloseable>();
            // Any exception is accepted here; what counts is that the window stays open and the
            // stored default is unchanged.
            Assert.NotNull(Record.Exception(() => vm.OKCommand.Execute(view.Object)));
            view.Verify(v => v.Close(), Times.Never);
            Assert.Equal(before, new WmtService().GetDefaultLanguage().Name);
        }
    }
}
