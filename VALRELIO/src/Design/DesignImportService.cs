/*
 * Implements IImportService with a CsvFile property whose getter and setter both throw
 * NotImplementedException.
 */
#region

using VALRELIO.Services;

#endregion

namespace VALRELIO.Design
{
    public class DesignImportService : IImportService
    {
        public string CsvFile
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }
    }
}
