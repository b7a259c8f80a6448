using GalaSoft.MvvmLight;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// The DataContext of the ExampleView page of the navigation frame.
    /// </summary>
    public class ExampleViewModel : ViewModelBase
    {
    }
}
