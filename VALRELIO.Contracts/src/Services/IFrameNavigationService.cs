/*
 * MvvmLight navigation service extended with a read-only Parameter object.
 */
using GalaSoft.MvvmLight.Views;

namespace VALRELIO.Contracts.Services
{
    public interface IFrameNavigationService : INavigationService
    {
        object Parameter { get; }
    }
}
