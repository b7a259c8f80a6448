/*
 * Single-password window: Password comes from the box, and IConfirmPassword gets null for the
 * confirmation and current password, since this view has neither box.
 */
namespace VALRELIO.View
{
    using System.Security;
    using Contracts.Interfaces;

    public partial class PasswordView : ICloseable, IConfirmPassword
    {
        public PasswordView()
        {
            this.InitializeComponent();
        }

        public SecureString Password => this.PasswordBox.SecurePassword;

        public SecureString Password2 => null;

        public SecureString CurrentPassword => null;
    }
}
