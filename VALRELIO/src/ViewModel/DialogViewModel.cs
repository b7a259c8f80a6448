using GalaSoft.MvvmLight;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// The DataContext the locator hands out for a plain dialog.
    /// </summary>
    public class DialogViewModel : ViewModelBase
    {
    }
}
