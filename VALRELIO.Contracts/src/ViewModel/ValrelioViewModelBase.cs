using GalaSoft.MvvmLight;

namespace VALRELIO.Contracts.ViewModel
{
    /// <summary>
    /// Base of the view models that the host and the test plug-ins hand to each other.
    /// </summary>
    public abstract class ValrelioViewModelBase : ViewModelBase
    {
    }
}
