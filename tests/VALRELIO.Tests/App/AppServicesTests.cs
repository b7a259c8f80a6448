using System.Linq;
using VALRELIO.Contracts.Model;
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

        [Fact]
        public void GroupsService_BestFitKeepsTheAgeRangeAndPutsTheClosestFirst()
        {
            var service = new GroupsService();
            var result = new WmtResult(null, null) { IRScoreRatio = 0.70m, DRScoreRatio = 0.68m, CNSScoreRatio = 0.72m };

            var adults = service.GetBestFitByEffort(result, AgeRanges.Adults);
            Assert.InRange(adults.Count, 1, GroupsService.MaxGroupsPerBlock);
            Assert.All(adults, g => Assert.True(g.IsAdult));
            Assert.Equal("Simulators instructed to feign", adults[0].Name);
            Assert.NotNull(adults[0].IR_Z);

            var children = service.GetBestFitByEffort(result, AgeRanges.Children);
            Assert.Equal(new[] { "Children with poor effort", "Healthy children" }, children.Select(g => g.Name));

            Assert.All(service.GetStandardGroups(result), g => Assert.True(g.IsStd));
            Assert.True(service.BaseGroup.IsBase);
        }
    }
}
