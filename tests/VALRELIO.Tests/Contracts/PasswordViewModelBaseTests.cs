using System;
using System.Collections.ObjectModel;
using System.Security;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.ViewModel;
using Xunit;

namespace VALRELIO.Tests.Contracts
{
    public class PasswordViewModelBaseTests
    {
        private class Vm : PasswordViewModelBase
        {
        }

        private class Auth : IAuthenticationService
        {
            public User AuthenticateUser(string username, string password)
            {
                if (password == "boom") throw new UnauthorizedAccessException();
                return username == User.DEFAULT_USERNAME && password == "secret" ? new User(username, null) : null;
            }
            public ObservableCollection<User> GetAllUsers() { throw new NotImplementedException(); }
            public User CreateUser(string username, string password) { throw new NotImplementedException(); }
            public User ChangePassword(string username, string currentPassword, string newPassword) { throw new NotImplementedException(); }
            public User ResetPassword(string username, string newPassword) { throw new NotImplementedException(); }
            public bool IsAppClosing { get; set; }
        }

        private class Window : IConfirmPassword
        {
            public SecureString Password { get; set; }
            public SecureString Password2 { get; set; }
            public SecureString CurrentPassword { get; set; }
        }

        private static SecureString Secure(string s)
        {
            var secure = new SecureString();
            foreach (var c in s) secure.AppendChar(c);
            return secure;
        }

        [Fact]
        public void Authenticate_DefaultUser_FailsOnWrongPasswordOrServiceError()
        {
            var vm = new Vm { AuthenticationService = new Auth() };
            Assert.False(vm.Authenticate("wrong"));
            Assert.NotEmpty(vm.Status);
            Assert.False(vm.Authenticate("boom"));
            Assert.True(vm.Authenticate(Secure("secret")));
            Assert.Empty(vm.Status);
        }

        [Fact]
        public void CanExecuteCreateCommand_NeedsTwoEqualPasswords()
        {
            var vm = new Vm();
            Assert.False(vm.CanExecuteCreateCommand(new Window { Password = Secure("a1"), Password2 = Secure("a2") }));
            Assert.Equal("Passwords Do Not Match", vm.MismatchText);
            Assert.True(vm.CanExecuteCreateCommand(new Window { Password = Secure("a1"), Password2 = Secure("a1") }));
            Assert.Equal("a1", vm.ConfirmPassword);
            Assert.Empty(vm.MismatchText);
            Assert.False(vm.CanExecuteCreateCommand(null));
        }
    }
}
