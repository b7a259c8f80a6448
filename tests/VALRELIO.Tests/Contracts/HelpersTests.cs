/*
 * Checks two helpers on their own: the rename that frees a file name by adding a count, and the
 * in-place Sort on an ObservableCollection.
 */
using System.Collections.ObjectModel;
using System.IO;
using VALRELIO.Contracts.Helpers;
using Xunit;

namespace VALRELIO.Tests.Contracts
{
    public class HelpersTests
    {
        [Fact]
        public void RenameFileToAppended_PutsTheCountBeforeTheFileNamesOwnExtension()
        {
            // The folder itself ends in .sdf, so the count must go before the file name's own
            // extension, not before a dot earlier in the path.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sdf");
            Directory.CreateDirectory(dir);
            try
            {
                foreach (string name in new[] { "Valrelio.sdf", "Valrelio" })
                {
                    string file = Path.Combine(dir, name);
                    File.WriteAllText(file, name);

                    Utilities.RenameFileToAppended(file);

                    // Finding the original text under the new name shows the file was moved and
                    // not recreated.
                    Assert.Equal(name, File.ReadAllText(Path.Combine(dir, name.Replace("Valrelio", "Valrelio-(1)"))));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Sort_OrdersRepeatedItems()
        {
            var collection = new ObservableCollection<int> { 1, 0, 1, 0 };

            collection.Sort();

            Assert.Equal(new[] { 0, 0, 1, 1 }, collection);
        }
    }
}
