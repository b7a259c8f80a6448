/*
 * Same shape as the change-password class: a PasswordViewModelBase subclass whose only addition is
 * a mismatch message that never varies.
 */
#region

using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.ViewModel;

#endregion

namespace VALRELIO.Design
{
    public class DesignCreatePasswordViewModel : PasswordViewModelBase
    {
        public string MismatchText
        {
            get { return "Passwords Do Not Match"; }
        }

        public DesignCreatePasswordViewModel()
        {
        }
    }
}
