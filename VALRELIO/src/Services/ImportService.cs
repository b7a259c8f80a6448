/*
 * Holds only a settable CSV file path behind the IImportService contract and performs no import
 * itself.
 */
using System.Windows;
using CsvHelper;
using VALRELIO.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Resources;

namespace VALRELIO.Services
{
    public class ImportService : IImportService
    {
        public ImportService()
        {
        }

        public string CsvFile { get; set; }
    }
}
