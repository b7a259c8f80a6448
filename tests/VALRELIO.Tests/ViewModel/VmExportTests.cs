using System.IO;
using System.Linq;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.ViewModel
{
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class VmExportTests
    {
        private readonly DatabaseFixture _db;

        public VmExportTests(DatabaseFixture db)
        {
            _db = db;
        }

        [Fact]
        public void Export_WritesEveryResultOfEveryPatient()
        {
            IWmtService service = new WmtService();
            Diagnosis diagnosis = service.GetAllDiagnosesSortedById().First(d => d.SubDiagnoses.Any());
            Patient patient = service.AddPatient(new Patient
            {
                FirstName = "Exa", LastName = "Port", Diagnosis = diagnosis, SubDiagnosis = diagnosis.SubDiagnoses.First()
            });
            foreach (decimal ir in new[] { 95m, 80m })
            {
                var result = new WmtResult(patient, null);
                result.OralSubtestScores.Add(new OralSubtestScore(new WmtSubtest(WmtSubtestNames.IR), 2.5m) { Score = ir });
                result.CalculateScore();
                service.AddResult(result);
            }

            string file = Path.Combine(_db.Directory, "export.csv");
            new MainViewModel(new WmtService(), null, null, null).ExportResults(file);

            string[] lines = File.ReadAllLines(file);
            Assert.StartsWith("Last Name,First Name,Gender,Date Of Birth,", lines[0]);
            var rows = lines.Where(l => l.StartsWith("Port,Exa,")).ToList();
            Assert.Equal(2, rows.Count);
            Assert.All(rows, r => Assert.Contains("," + diagnosis.Name + ",", r));
            Assert.Contains(rows, r => r.Contains(",95,"));
            Assert.Contains(rows, r => r.Contains(",80,"));
        }
    }
}
