using System;
using System.IO;
using System.Data.Entity;
using System.Linq;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using Xunit;

namespace VALRELIO.Tests.Contracts
{
    public class ValrelioContextTests
    {
        static ValrelioContextTests()
        {
            WpfTypeNames.Register();
        }

        [Fact]
        [Trait("Needs", "Database")]
        public void NewDatabase_IsCreatedAndSeeded_AndKeepsAResult()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);

            using (var context = new ValrelioContext())
            {
                Assert.Equal(18, context.Languages.Count());
                Assert.Equal(20, context.WmtQs.Count());
                Assert.Equal(7, context.CompGroups.Count());
                Assert.Equal(2, context.Categories.Count());
                Assert.Equal(6, context.Diagnoses.Count());
                var user = context.Users.Include(u => u.Roles).Single(u => u.Username == User.DEFAULT_USERNAME);
                Assert.Equal(RoleName.Admin, user.Roles.Single().RoleName);

                var q = context.WmtQs.OrderBy(x => x.QNum).First();
                var result = new WmtResult(new Patient { FirstName = "A", LastName = "B" }, context.Languages.First());
                result.Patient.WmtResults.Add(result);
                result.Responses.Add(new WmtResponse(q) { IRPrompt = q.Prompt, MC = q.Target, FRPrompt = 2 });
                result.FRIntrusions.Add(new WmtFRIntrusion { Word = "X", Count = 1 });
                context.Patients.Add(result.Patient);
                context.SaveChanges();
            }
            Assert.True(File.Exists(Path.Combine(dir, "Valrelio.sdf")));

            using (var context = new ValrelioContext())
            {
                var patient = context.Patients.Single(p => p.FirstName == "A");
                var stored = context.CompleteWmtResult(patient.WmtResults.Single());
                Assert.Equal("DOG", stored.Responses.Single().IRPrompt.Item);
                Assert.Equal(2, stored.Responses.Single().FRPrompt);
                Assert.Equal("X", stored.FRIntrusions.Single().Word);
                Assert.Empty(stored.LDFRIntrusions);
            }
        }
    }
}
