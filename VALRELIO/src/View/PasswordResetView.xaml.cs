/*
 * Password-reset window that hands its two password boxes to the view model as SecureStrings
 * through IConfirmPassword, and tells OKCommand to re-check whether it can run on every input
 * change.
 */
namespace VALRELIO.View
{
    using System.Security;
    using System.Windows;
    using Contracts.Interfaces;
    using ViewModel;

    public partial class PasswordResetView : ICloseable, IConfirmPassword
    {
        public PasswordResetView()
        {
            this.InitializeComponent();
        }

        public SecureString Password => this.PasswordBox.SecurePassword;

        public SecureString Password2 => this.PasswordBox2.SecurePassword;

        /// <summary>
        /// This window asks for no current password, so the view model is given null here.
        /// </summary>
        public SecureString CurrentPassword => null;

        private void Input_Changed(object sender, RoutedEventArgs e)
        {
            (this.DataContext as PasswordResetViewModel)?.OKCommand.RaiseCanExecuteChanged();
        }
    }
}
