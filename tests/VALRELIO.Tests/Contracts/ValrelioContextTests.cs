/*
 * Checks the database the fixture creates. Seeding must fill each table, and a saved result must
 * come back whole through a second context. The comparison-group norms must arrive with their
 * category, flags, effort and absent values. Each block opens its own ValrelioContext, so what is
 * asserted is read from the file, not from a context's cache.
 */
using System.Data.Entity;
using System.IO;
using System.Linq;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using Xunit;

namespace VALRELIO.Tests.Contracts
{
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class ValrelioContextTests
    {
        private readonly DatabaseFixture _db;

        public ValrelioContextTests(DatabaseFixture db)
        {
            _db = db;
        }

        [Fact]
        public void NewDatabase_IsCreatedAndSeeded_AndKeepsAResult()
        {
            using (var context = new ValrelioContext())
            {
                // Row counts of the seed; changing the seed data changes these numbers.
                Assert.Equal(18, context.Languages.Count());
                Assert.Equal(44, context.DummyNames.Count());
                Assert.Equal(20, context.WmtQs.Count());
                Assert.Equal(6, context.Diagnoses.Count());
                Assert.Equal(7, context.CompGroups.Count());
                // The Default user is seeded with exactly one role, Admin.
                var user = context.Users.Include(u => u.Roles).Single(u => u.Username == User.DEFAULT_USERNAME);
                Assert.Equal(RoleName.Admin, user.Roles.Single().RoleName);

                var q = context.WmtQs.Single(x => x.QNum == 1);
                var result = new WmtResult(new Patient { FirstName = "A", LastName = "B" }, context.Languages.First());
                result.Patient.WmtResults.Add(result);
                result.Responses.Add(new WmtResponse(q) { IRPrompt = q.Prompt, MC = q.Target, FRPrompt = 2 });
                result.FRIntrusions.Add(new WmtFRIntrusion { Word = "X", Count = 1 });
                // Adding the patient alone stores the result, its response and its intrusion,
                // which hang off the patient's collections.
                context.Patients.Add(result.Patient);
                context.SaveChanges();
            }
            Assert.True(File.Exists(Path.Combine(_db.Directory, "Valrelio.sdf")));

            using (var context = new ValrelioContext())
            {
                // Passing true makes CompatibleWithModel throw, not return false, when the
                // database holds no model metadata.
                Assert.True(context.Database.CompatibleWithModel(true));
                var patient = context.Patients.Single(p => p.FirstName == "A");
                // CompleteWmtResult fills in the result's related rows; DOG is the seeded item
                // text of question 1's prompt.
                var stored = context.CompleteWmtResult(patient.WmtResults.Single());
                Assert.Equal("DOG", stored.Responses.Single().IRPrompt.Item);
                Assert.Equal(2, stored.Responses.Single().FRPrompt);
                Assert.Equal("X", stored.FRIntrusions.Single().Word);
                // A collection nothing was added to comes back empty, not null.
                Assert.Empty(stored.LDFRIntrusions);
            }
        }

        [Fact]
        public void Seed_ReadsTheNormsTable()
        {
            using (var context = new ValrelioContext())
            {
                var groups = context.CompGroups.Include(g => g.Category).Include(g => g.Subtests).ToList();

                Assert.Equal(new[] { "Good Effort", "Poor Effort" }, context.Categories.OrderBy(c => c.Name).Select(c => c.Name));
                // The first four groups, in the order the query returns them, are all Good Effort.
                Assert.All(groups.Take(4), g => Assert.Equal("Good Effort", g.Category.Name));
                Assert.Equal("Poor Effort", groups.Single(g => g.Name == "Children with poor effort").Category.Name);

                var baseGroup = groups.Single(g => g.IsBase);
                Assert.Equal("Healthy adults", baseGroup.Name);
                Assert.True(baseGroup.IsStd && baseGroup.IsAdult && baseGroup.Effort == Efforts.Good);
                var children = groups.Single(g => g.Name == "Children with poor effort");
                Assert.False(children.IsStd || children.IsAdult);
                Assert.Equal(Efforts.Poor, children.Effort);
                Assert.Equal(Efforts.Mixed, groups.Single(g => g.Name == "Mixed effort adults").Effort);

                // The Psychogenic group has no LDFR norms, so both its mean and SD are null while
                // its FR mean is kept.
                var withoutLdfr = groups.Single(g => g.Name.StartsWith("Psychogenic"));
                Assert.EndsWith("(Drane, Williamson et al.)", withoutLdfr.Name);
                Assert.Null(withoutLdfr.LDFR);
                Assert.Null(withoutLdfr.LDFR_SD);
                Assert.Equal(45.0m, withoutLdfr.FR);
                Assert.Equal(1.5m, baseGroup.IR_SD);
            }
        }
    }
}
