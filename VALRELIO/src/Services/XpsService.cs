using System.IO;
using System.Reflection;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using VALRELIO.Contracts.Services;

namespace VALRELIO.Services
{
    /// <summary>
    /// Writes reports to one temporary XPS file and reads them back for preview and printing.
    /// </summary>
    public class XpsService : IXpsService
    {
        #region Private Fields

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Kept open while its pages are shown; closed before the file is written again.
        /// </summary>
        private XpsDocument _readDocument;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// The temporary file; App deletes it on exit.
        /// </summary>
        public static string XpsFilePath
        {
            get { return Path.Combine(Path.GetTempPath(), "VALRELIO_Report.xps"); }
        }

        #endregion Public Properties

        #region Public Methods

        public void WriteXpsFile(FlowDocument flowDoc)
        {
            DeleteXpsFile();

            using (var xpsDocument = new XpsDocument(XpsFilePath, FileAccess.ReadWrite))
            {
                XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                writer.Write(((IDocumentPaginatorSource)flowDoc).DocumentPaginator);
            }
            Log.Info("Report written to " + XpsFilePath);
        }

        public DocumentPaginator LoadXpsFile()
        {
            return LoadXpsFilePaginatorSource().DocumentPaginator;
        }

        public IDocumentPaginatorSource LoadXpsFilePaginatorSource()
        {
            CloseReadDocument();
            _readDocument = new XpsDocument(XpsFilePath, FileAccess.Read);
            return _readDocument.GetFixedDocumentSequence();
        }

        /// <summary>
        /// Closes the file and deletes it; called by App on exit.
        /// </summary>
        public void DeleteXpsFile()
        {
            CloseReadDocument();
            if (File.Exists(XpsFilePath))
            {
                File.Delete(XpsFilePath);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void CloseReadDocument()
        {
            if (_readDocument != null)
            {
                _readDocument.Close();
                _readDocument = null;
            }
        }

        #endregion Private Methods
    }
}
