using GalaSoft.MvvmLight;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// </summary>
    public class TimingInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Declares no properties or commands; the timing view binds to nothing.
        /// </summary>
        public TimingInfoViewModel()
        {
        }
    }
}
