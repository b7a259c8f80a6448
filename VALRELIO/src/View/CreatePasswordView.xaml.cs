namespace VALRELIO.View
{
    using System.Security;
    using System.Windows;
    using Contracts.Interfaces;
    using ViewModel;

    public partial class CreatePasswordView : ICloseable, IConfirmPassword
    {
        public CreatePasswordView()
        {
            this.InitializeComponent();
        }

        public SecureString Password => this.PasswordBox.SecurePassword;

        public SecureString Password2 => this.PasswordBox2.SecurePassword;

        public SecureString CurrentPassword => null;

        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            (this.DataContext as CreatePasswordViewModel)?.OKCommand.RaiseCanExecuteChanged();
        }
    }
}
