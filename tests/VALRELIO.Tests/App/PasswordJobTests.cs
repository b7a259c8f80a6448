using System.Linq;
using System.Security;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Services;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.App
{
    /// <summary>
    /// The password screens' OK and Cancel bodies also hold WPF message boxes and Shutdown, which
    /// Mono can't load; these tests take the steps of those bodies in their order.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class PasswordJobTests
    {
        public PasswordJobTests(DatabaseFixture db)
        {
        }

        private static SecureString Secure(string s)
        {
            var secure = new SecureString();
            foreach (var c in s) secure.AppendChar(c);
            return secure;
        }

        private class Entries : IConfirmPassword
        {
            public SecureString Password { get; set; }
            public SecureString Password2 { get; set; }
            public SecureString CurrentPassword { get; set; }
        }

        [Fact]
        public void DefaultUser_CreateLogInChange_OnlyTheNewPasswordLogsIn()
        {
            var auth = new AuthenticationService();

            // App start: the seeded Default user has no password, so the create-password window opens.
            Assert.Null(auth.GetAllUsers().Single(u => u.Username == User.DEFAULT_USERNAME).PasswordHash);
            var create = new CreatePasswordViewModel { AuthenticationService = auth };
            Assert.False(create.CanExecuteCreateCommand(new Entries { Password = Secure("first1"), Password2 = Secure("first2") }));
            Assert.Equal("Passwords Do Not Match", create.MismatchText);
            Assert.True(create.CanExecuteCreateCommand(new Entries { Password = Secure("first1"), Password2 = Secure("first1") }));
            auth.CreateUser(User.DEFAULT_USERNAME, create.ConfirmPassword);
            Assert.True(create.Authenticate(create.ConfirmPassword));

            var login = new PasswordViewModel { AuthenticationService = auth };
            Assert.False(login.Authenticate(Secure("wrong")));
            Assert.Equal("Incorrect Password. Please Try Again.", login.Status);
            Assert.True(login.Authenticate(Secure("first1")));

            // Change: a wrong current password stops it with the status shown; then the new one twice.
            var change = new ChangePasswordViewModel { AuthenticationService = auth };
            Assert.False(change.Authenticate(Secure("first")));
            Assert.NotEmpty(change.Status);
            change.GetPasswords(new Entries { Password = Secure("second2"), Password2 = Secure("second2") });
            Assert.True(change.Authenticate(Secure("first1")));
            auth.ChangePassword(User.DEFAULT_USERNAME, "first1", change.ConfirmPassword);
            Assert.True(change.Authenticate(change.ConfirmPassword));

            // Read back at the next start: only the new password logs in; the stored hash is salted.
            var next = new AuthenticationService();
            var nextLogin = new PasswordViewModel { AuthenticationService = next };
            Assert.False(nextLogin.Authenticate("first1"));
            Assert.True(nextLogin.Authenticate("second2"));
            User stored = next.GetAllUsers().Single(u => u.Username == User.DEFAULT_USERNAME);
            Assert.NotNull(stored.Salt);
            Assert.DoesNotContain("second2", stored.PasswordHash);

            // The shared database's Default user goes back to its seeded state.
            stored.Salt = stored.PasswordHash = null;
            using (var context = new ValrelioContext())
            {
                context.Entry(stored).State = System.Data.Entity.EntityState.Modified;
                context.SaveChanges();
            }
        }
    }

    public class RegistrationTests
    {
        [Fact]
        public void Registration_StandInKnowsNoLicensee_SubmitNeedsNameKeyAndSixteenCharacters()
        {
            var vm = new RegCodeViewModel(null, null);
            vm.LoadedCommand.Execute(null);

            vm.RegCode1 = "AAAA";
            vm.RegCode2 = "BBBB";
            vm.RegCode3 = "CCCC";
            vm.RegCode4 = "DDDD";
            vm.Key = 4096;
            Assert.False(vm.SubmitCommand.CanExecute(null));
            vm.PsychName = "Dr A";
            Assert.True(vm.SubmitCommand.CanExecute(null));
            vm.RegCode4 = "DDD";
            Assert.False(vm.SubmitCommand.CanExecute(null));
        }
    }
}
