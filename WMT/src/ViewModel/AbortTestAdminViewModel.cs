using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Model;
using WMT.Helpers;

namespace WMT.ViewModel
{
    /// <summary>
    /// Closing the abort prompt releases the focus hold before others hear the cancel message.
    /// </summary>
    public class AbortTestAdminViewModel : PasswordViewModel
    {
        private RelayCommand _cancelCommand;
        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand
                       ?? (_cancelCommand = new RelayCommand(
                           () =>
                           {
                               // Cleared before the message is sent so that handlers see the abort
                               // view no longer holding focus.
                               WmtResultInstance.Instance.HoldAbortViewFocus = false;
                               Messenger.Default.Send(new CancelAbortMessage());
                           }));
            }
        }

        public AbortTestAdminViewModel()
        {
        }
    }
}
