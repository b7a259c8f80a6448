namespace VALRELIO.Helpers
{
    /// <summary>
    /// Placeholder for an import helper; the import itself is done in ImportViewModel.
    /// </summary>
    public class ImportCsv
    {
    }
}
