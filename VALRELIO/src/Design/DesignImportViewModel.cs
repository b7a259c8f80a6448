using VALRELIO.Contracts.Model;

namespace VALRELIO.Design
{
    public class DesignImportViewModel
    {
        public ImportStatus ImportStatus
        {
            // Read-only and fixed at Done. No import runs here.
            get { return ImportStatus.Done; }
        }

    }
}
