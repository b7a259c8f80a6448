using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.App
{
    /// <summary>
    /// Under Mono the locator's SimpleIoc can't reflect over classes whose methods name WPF types, so
    /// the main view model is built with the one service the locator registers for IWmtService.
    /// </summary>
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class AppLocatorTests
    {
        public AppLocatorTests(DatabaseFixture db)
        {
        }

        [Fact]
        public void MainViewModel_ListsThePatientsOfTheDatabase()
        {
            IWmtService service = new WmtService();
            service.AddPatient(new Patient { FirstName = "Loc", LastName = "Ator" });

            var main = new MainViewModel(service, null, null, null);
            main.RefreshPatients();

            Assert.Contains(main.Patients, p => p.LastName == "Ator" && p.FirstName == "Loc");
            Assert.Equal("Ator", main.SelectedPatient.LastName);
        }
    }
}
