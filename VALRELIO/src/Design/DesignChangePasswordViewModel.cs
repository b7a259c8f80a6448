/*
 * Subclass of PasswordViewModelBase that adds one constant message property; its empty constructor
 * runs only the base constructor.
 */
#region

using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.ViewModel;

#endregion

namespace VALRELIO.Design
{
    public class DesignChangePasswordViewModel : PasswordViewModelBase
    {
        public string MismatchText
        {
            get { return "Passwords Do Not Match"; }
        }

        public DesignChangePasswordViewModel()
        {
        }
    }
}
