/*
 * Drives the change-password dialog for the default user. The OK command receives the window,
 * which supplies passwords through IConfirmPassword and is closed through ICloseable. Its
 * CanExecute pulls the entries from the window via GetPasswords and enables OK only when both new
 * entries are present and equal, setting MismatchText either way. Executing checks the current
 * password, changes it to ConfirmPassword, then authenticates with the new one to confirm the
 * change before closing.
 */
namespace VALRELIO.ViewModel
{
    using System;
    using System.Security;
    using System.Windows;    
    using Contracts.Interfaces;
    using Contracts.ViewModel;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using ContractModel = Contracts.Model;

    public class ChangePasswordViewModel : PasswordViewModelBase
    {
        /// <summary>
        /// The <see cref="CurrentPassword" /> property's name.
        /// </summary>
        public const string CurrentPasswordPropertyName = "CurrentPassword";

        private string _currentPassword;

        private RelayCommand<Window> _okCommand;

        public string CurrentPassword
        {
            get
            {
                return _currentPassword;
            }

            set
            {
                Set(() => CurrentPassword, ref _currentPassword, value);
            }
        }

        public RelayCommand<Window> OKCommand
        {
            get
            {
                return this._okCommand ?? (this._okCommand = new RelayCommand<Window>(
                    (window) =>
                    {
                        var confPass = window as IConfirmPassword;
                        // A wrong current password, or a window without IConfirmPassword, skips
                        // the change entirely; any Status text is still shown below.
                        if (confPass != null && this.Authenticate(confPass.CurrentPassword))
                        {
                            this.CurrentPassword = this.ConvertToUnsecureString(confPass.CurrentPassword);
                            this.AuthenticationService.ChangePassword(ContractModel.User.DEFAULT_USERNAME, this.CurrentPassword, this.ConfirmPassword);
                            // Authenticating with the new password checks that the change took
                            // effect. On failure the window stays open.
                            if (this.Authenticate(this.ConfirmPassword))
                            {
                                var closeableWindow = window as ICloseable;
                                if (closeableWindow != null)
                                {
                                    closeableWindow.Close();
                                }
                            }
                            else
                            {
                                this.DialogService.ShowMessageBox("Error Creating Password. Please Try Again", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }

                        // Shown after every attempt, whether it succeeded or not, when the base
                        // class has left text in Status.
                        if (!string.IsNullOrEmpty(this.Status))
                        {
                            this.DialogService.ShowMessageBox(this.Status, string.Empty, MessageBoxButton.OK, MessageBoxImage.None);
                        }
                    },
                  (window) =>
                  {
                      this.GetPasswords(window as IConfirmPassword);
                      if (this.ClearTextPassword != null
                          && this.ConfirmPassword != null
                          && this.ClearTextPassword == this.ConfirmPassword)
                      {
                          this.MismatchText = String.Empty;
                          return true;
                      }

                      this.MismatchText = "Passwords Do Not Match";
                      return false;
                  }));
            }
        }
    }
}
