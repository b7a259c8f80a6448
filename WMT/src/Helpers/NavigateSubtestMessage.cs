/*
 * Message carrying the view model being navigated away from, which is passed in through the
 * constructor.
 */
using VALRELIO.Contracts.ViewModel;
namespace WMT.Helpers
{
    public class NavigateSubtestMessage
    {
        public ValrelioViewModelBase NavigatingFrom { get; set; }
        public NavigateSubtestMessage(ValrelioViewModelBase navigatingFrom)
        {
            this.NavigatingFrom = navigatingFrom;
        }
    }
}
