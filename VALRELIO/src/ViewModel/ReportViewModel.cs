using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;


namespace VALRELIO.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// </summary>
    public class ReportViewModel : ViewModelBase
    {
        /// <summary>
        /// Declares no properties or commands; the report view binds to nothing.
        /// </summary>
        public ReportViewModel()
        {
        }
    }
}
