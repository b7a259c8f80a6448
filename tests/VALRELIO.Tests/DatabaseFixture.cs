using System;
using System.IO;
using Xunit;

namespace VALRELIO.Tests
{
    /// <summary>
    /// Points |DataDirectory| at a fresh temporary folder, once for all tests of the "Database"
    /// collection (the folder is process-wide, so those tests run one after another).
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            WpfTypeNames.Register();
            Directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(Directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", Directory);
        }

        public string Directory { get; }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }
}
