using System.Reflection;
using System.Windows.Controls;
using System.Windows.Documents;

namespace VALRELIO.Helpers
{
    public static class Printing
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Shows the print dialog and prints the pages if the user confirms it.
        /// </summary>
        public static bool PrintReport(DocumentPaginator paginator)
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            dialog.PrintDocument(paginator, "WMT Report");
            Log.Info("Report sent to printer " + dialog.PrintQueue.FullName);
            return true;
        }
    }
}
