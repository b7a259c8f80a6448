namespace VALRELIO.View
{
    using System.Security;
    using System.Windows;
    using Contracts.Interfaces;
    using ViewModel;

    public partial class ChangePasswordView : ICloseable, IConfirmPassword
    {
        public ChangePasswordView()
        {
            this.InitializeComponent();
        }

        public SecureString Password => this.PasswordBox.SecurePassword;

        public SecureString Password2 => this.PasswordBox2.SecurePassword;

        public SecureString CurrentPassword => this.CurrentPasswordBox.SecurePassword;

        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ChangePasswordViewModel)?.OKCommand.RaiseCanExecuteChanged();
        }
    }
}
