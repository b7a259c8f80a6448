namespace VALRELIO.Helpers
{
    /// <summary>
    /// The type of ImportViewModel's _importCsv field; ImportViewModel reads the CSV file itself.
    /// </summary>
    public class ImportCsv
    {
    }
}
