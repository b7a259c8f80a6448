using GalaSoft.MvvmLight;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// Base of the stored entities: change notification through MVVM Light. Each subclass declares
    /// its own Id.
    /// </summary>
    public abstract class BaseEntity : ObservableObject
    {
    }
}
