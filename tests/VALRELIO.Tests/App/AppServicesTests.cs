using VALRELIO.Services;
using Xunit;

namespace VALRELIO.Tests.App
{
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class AppServicesTests
    {
        public AppServicesTests(DatabaseFixture db)
        {
        }

        [Fact]
        public void AuthenticationService_CreatesAuthenticatesAndChangesPasswords()
        {
            var service = new AuthenticationService();

            var user = service.CreateUser("app-tester", "secret1");
            Assert.NotNull(user);
            Assert.NotEqual("secret1", user.PasswordHash);
            Assert.NotNull(service.AuthenticateUser("app-tester", "secret1"));
            Assert.Null(service.AuthenticateUser("app-tester", "wrong"));
            Assert.Null(service.AuthenticateUser("app-nobody", "secret1"));
            Assert.Null(service.CreateUser("app-tester", "other"));

            Assert.Null(service.ChangePassword("app-tester", "wrong", "secret2"));
            Assert.NotNull(service.ChangePassword("app-tester", "secret1", "secret2"));

            // Read back through a new context: the new password is stored, the old one is gone.
            var other = new AuthenticationService();
            Assert.Null(other.AuthenticateUser("app-tester", "secret1"));
            Assert.NotNull(other.AuthenticateUser("app-tester", "secret2"));
            Assert.NotNull(other.ResetPassword("app-tester", "secret3"));
            Assert.NotNull(other.AuthenticateUser("app-tester", "secret3"));
        }
    }
}
