namespace VALRELIO.Services
{
    public interface IImportService
    {
        /// <summary>
        /// The path of the CSV file that the import reads.
        /// </summary>
        string CsvFile { get; set; }
    }
}
