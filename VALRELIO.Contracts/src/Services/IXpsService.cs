using System.Windows.Documents;

namespace VALRELIO.Contracts.Services
{
    /// <summary>
    /// WriteXpsFile must run before LoadXpsFile or LoadXpsFilePaginatorSource, since both read back
    /// the temporary file it writes, and that file is deleted when the app exits.
    /// </summary>
    public interface IXpsService
    {
        /// <summary>
        /// Writes a Xps Printpreview file from a Flow Document.  
        /// The Application.Exit() event deletes this file upon closure of app.
        /// </summary>
        /// <param name="flowDoc"></param>
        void WriteXpsFile(FlowDocument flowDoc);

        /// <summary>
        /// Reads the temporary xps file back as a Document Paginator
        /// </summary>
        /// <returns></returns>
        DocumentPaginator LoadXpsFile();

        /// <summary>
        /// Reads the xps file back as a Document Paginator Source
        /// </summary>
        /// <returns></returns>
        System.Windows.Documents.IDocumentPaginatorSource LoadXpsFilePaginatorSource();
    }
}
