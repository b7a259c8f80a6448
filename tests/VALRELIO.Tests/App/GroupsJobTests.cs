/*
 * Exercises the comparison-group features against the test database and in memory. GroupsJobTests
 * stores a scored result and reads it back. It then drives GroupsService through the base-group,
 * groups and chart-builder view models. Their choices come back through the service's BaseGroup,
 * SelectedGroups and ChartGroups as z-scores and ticked groups. GroupsRulesTests builds groups by
 * hand and checks how the four sorters order them against a result's ratios. It also checks where
 * each subtest cutoff string and derived flag changes value.
 */
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.Services;
using VALRELIO.ViewModel;
using Xunit;

namespace VALRELIO.Tests.App
{
    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class GroupsJobTests
    {
        /// <summary>
        /// The fixture is not kept; the tests reach the database through new services, and the
        /// seeded groups named below come from it.
        /// </summary>
        public GroupsJobTests(DatabaseFixture db)
        {
        }

        [Fact]
        public void ScoredResult_GetsBestFitByEffort_AndZScoresAgainstTheChosenBaseGroup()
        {
            IWmtService wmt = new WmtService();
            Patient patient = wmt.AddPatient(new Patient { FirstName = "Gro", LastName = "Ups" });
            // Scores 85, 82.5 and 85 become ratios of 0.85, 0.825 and 0.85, as the CSV test's 82.5
            // read back as 0.825 shows.
            var scored = new WmtResult(patient, null);
            foreach (var s in new[] { (WmtSubtestNames.IR, 85m), (WmtSubtestNames.DR, 82.5m), (WmtSubtestNames.CNS, 85m) })
                scored.OralSubtestScores.Add(new OralSubtestScore(new WmtSubtest(s.Item1), 2.5m) { Score = s.Item2 });
            scored.CalculateScore();
            wmt.AddResult(scored);
            // A second service reads the result back from the database, so everything below works
            // on the stored ratios rather than on the object scored above.
            WmtResult result = ((IWmtService)new WmtService()).GetWmtResultsByPatient(patient).Single();

            var service = new GroupsService();
            // With Adults only adult groups come back, closest first; Mixed effort adults leads
            // with an IR z of zero, so its IR mean equals the patient's 85.
            List<CompGroup> adults = service.GetBestFitByEffort(result, AgeRanges.Adults);
            Assert.Equal("Mixed effort adults", adults[0].Name);
            Assert.All(adults, g => Assert.True(g.IsAdult));
            Assert.Equal(0m, adults[0].IR_Z);
            Assert.All(service.GetStandardGroups(result), g => Assert.True(g.IsStd));
            // Both widens the best fit to take in non-adult groups as well.
            var both = service.GetBestFitByEffort(result, AgeRanges.Both);
            Assert.Contains(both, g => !g.IsAdult);

            // The base group screen opens on the seeded base group; OK makes another the base.
            var select = new SelectBaseGroupViewModel(service);
            // Loaded selects the entry flagged IsBase from the list it loads, so the selection is
            // that same object.
            select.LoadedCommand.Execute(null);
            Assert.Equal("Healthy adults", select.SelectedGroup.Name);
            Assert.Same(select.Groups.Single(g => g.IsBase), select.SelectedGroup);
            // With the base group's IR SD of 1.5 (checked in the seed test), -9.66667 means its IR
            // mean is 14.5 above the patient: (85 - 99.5) / 1.5.
            result.SetZScores(service.BaseGroup);
            Assert.Equal(-9.66667, (double)result.IR_Z, 5);

            select.SelectedGroup = select.Groups.Single(g => g.Name == "Mixed effort adults");
            // OK writes the selection into service.BaseGroup, which is why the z-scores are taken
            // from the service again and not from the view model.
            select.OKCommand.Execute(null);
            result.SetZScores(service.BaseGroup);
            Assert.Equal(0m, result.IR_Z);
            Assert.Equal(-0.05m, result.DR_Z);
            Assert.Equal(0.11111, (double)result.CNS_Z, 5);
            // MC has no z because the result was given no MC score.
            Assert.Null(result.MC_Z);
        }

        [Fact]
        public void GroupsSetup_ShownSelectionSurvivesClear_AndBestFitTicksTheChartGroups()
        {
            var service = new GroupsService();
            var vm = new GroupsViewModel(service);
            // The groups panel lists every group the service returns, in the same order.
            Assert.Equal(service.GetAllGroups().Select(g => g.Id), vm.Groups.Select(g => g.Id));
            Category category = vm.Categories.First();
            // A category's own groups, once sorted by Id, match the service's list for it, so that
            // list comes in Id order.
            Assert.Equal(category.Groups.Select(g => g.Id).OrderBy(i => i), service.GetGroupsByCategory(category).Select(g => g.Id));

            // Ticked for the report as CheckCommand does (its body also holds a WPF message box).
            CompGroup a = vm.Groups[0], b = vm.Groups[4];
            // Index 4 needs at least five groups; the seed holds seven.
            foreach (var g in new[] { a, b })
            {
                g.IsSelected = true;
                service.SelectedGroups.Add(g);
            }
            vm.ShowSelectedCommand.Execute(null);
            // ShowSelected copies the ticked groups into SelectedGroups in list order.
            Assert.Equal(new[] { a, b }, vm.SelectedGroups);
            // Clearing empties the shown list and unticks every group but leaves the service's
            // SelectedGroups intact, which the next step relies on.
            vm.ClearSelectionsCommand.Execute(null);
            Assert.Empty(vm.SelectedGroups);
            Assert.DoesNotContain(vm.Groups, g => g.IsSelected);
            // The report builder's Loaded ticks the service's groups again.
            vm.IsChartGroups = false;
            Assert.Equal(new[] { a.Id, b.Id }, vm.Groups.Where(g => g.IsSelected).Select(g => g.Id));

            // The chart builder's best fit for the shared result, with this groups panel.
            WmtResultInstance.Instance.WmtResult = new WmtResult(null, null) { IRScoreRatio = 0.9m, DRScoreRatio = 0.9m, CNSScoreRatio = 0.9m, MCScoreRatio = 0.8m };
            // Best fit takes the shared result, the service's age range and this panel through the
            // Locator, so all three are set before the command runs.
            vm.IsChartGroups = true;
            service.SelectedAgeRange = AgeRanges.Adults;
            Locator.Register(() => vm);
            new ChartBuilderViewModel(service, new ChartService(), null, null).BestFitCommand.Execute(null);
            // Exactly the groups best fit put in ChartGroups end up ticked, compared in Id order.
            Assert.Equal(service.ChartGroups.Select(g => g.Id).OrderBy(i => i), vm.Groups.Where(g => g.IsSelected).Select(g => g.Id));
            Assert.Equal("Groups shown are the closest matches to the patient's scores.", service.ChartDisplayNote);
        }
    }

    /// <summary>
    /// These rules run on in-memory groups and results only, so this class sits outside the
    /// Database collection.
    /// </summary>
    public class GroupsRulesTests
    {
        /// <summary>
        /// The i-th mean goes to the subtest i places after IR, each with SD 5, so a three-mean
        /// group such as noMem has no norms for the later subtests.
        /// </summary>
        private static CompGroup Group(string name, Efforts effort, params decimal[] means)
        {
            var group = new CompGroup { Name = name, Effort = effort };
            for (int i = 0; i < means.Length; i++)
                group.Subtests.Add(new CompGroupSubtest { Subtest = WmtSubtestNames.IR + i, Score = means[i], StdDev = 5m });
            return group;
        }

        /// <summary>
        /// Orders with the given comparer and returns names; g?.Name lets a null group show as a
        /// null name.
        /// </summary>
        private static string[] Sorted(IComparer<CompGroup> sorter, params CompGroup[] groups)
        {
            return groups.OrderBy(g => g, sorter).Select(g => g?.Name).ToArray();
        }

        [Fact]
        public void Sorters_PutTheClosestFirst_AndHardMemWeighsEffortFirst()
        {
            var result = new WmtResult(null, null)
            {
                IRScoreRatio = 0.8m, DRScoreRatio = 0.8m, CNSScoreRatio = 0.8m, MCScoreRatio = 0.7m,
                PAScoreRatio = 0.6m, FRScoreRatio = 0.4m, LDFRScoreRatio = 0.4m
            };
            CompGroup far = Group("far", Efforts.Good, 95, 95, 95, 80, 70, 60, 60);
            CompGroup near = Group("near", Efforts.Poor, 82, 80, 80, 72, 58, 41, 40);
            CompGroup noMem = Group("noMem", Efforts.Good, 80, 80, 80);

            // Summed distances: near is 2+0+0+2+2+1+0 = 7 points off, far 15+15+15+10+10+20+20 =
            // 105; noMem, with only three norms, comes after both.
            Assert.Equal(new[] { "near", "far", "noMem" }, Sorted(new BestFitSorter(result), noMem, far, near));
            Assert.True(near.WA < far.WA);
            // EffortSorter places a null entry last.
            Assert.Equal(new[] { "near", "far", null }, Sorted(new EffortSorter(result), null, far, near));
            Assert.Equal(new[] { "near", "far", "noMem" }, Sorted(new EasyMemSorter(result), noMem, far, near));
            // IR below 82.5: poor-effort groups last, however close, even after those lacking FR and LDFR.
            Assert.Equal(new[] { "far", "noMem", "near" }, Sorted(new HardMemSorter(result), noMem, near, far));
            // Between 82.5 and 90 effort is left out: the closest first.
            result.IRScoreRatio = result.DRScoreRatio = result.CNSScoreRatio = 0.85m;
            Assert.Equal(new[] { "near", "far", "noMem" }, Sorted(new HardMemSorter(result), noMem, far, near));
            // All at 90 or above: poor-effort groups first.
            result.IRScoreRatio = result.DRScoreRatio = result.CNSScoreRatio = 0.9m;
            // Effort is swapped so the poor-effort group is now the farther one; it must still
            // come first.
            far.Effort = Efforts.Poor;
            near.Effort = Efforts.Good;
            Assert.Equal(new[] { "far", "near", "noMem" }, Sorted(new HardMemSorter(result), noMem, near, far));
        }

        [Fact]
        public void Sorters_TieAGroupWithItself_AddUnsignedDistances_AndPutGroupsWithNoUsableScoreLast()
        {
            var result = new WmtResult(null, null)
            {
                IRScoreRatio = 0.8m, DRScoreRatio = 0.8m, CNSScoreRatio = 0.8m, PAScoreRatio = 0.6m, FRScoreRatio = 0.4m, LDFRScoreRatio = 0.4m
            };
            CompGroup g = Group("g", Efforts.Good, 80, 80, 80, 70, 60, 40, 40);
            CompGroup noMem = Group("noMem", Efforts.Good, 80, 80, 80);
            // Every sorter must return 0 when a group meets itself, both with and without the
            // later subtests.
            foreach (var sorter in new IComparer<CompGroup>[] { new BestFitSorter(result), new EffortSorter(result), new EasyMemSorter(result), new HardMemSorter(result) })
            {
                Assert.Equal(0, sorter.Compare(g, g));
                Assert.Equal(0, sorter.Compare(noMem, noMem));
            }

            // IR 10 above and DR 10 below the patient is 20 away, not an exact match.
            Assert.Equal(new[] { "close", "offsetting" }, Sorted(new EffortSorter(result), Group("offsetting", Efforts.Good, 90, 70, 80), Group("close", Efforts.Good, 82, 80, 80)));
            // The patient has no MC score, so a group with only MC has nothing to compare.
            Assert.Equal(new[] { "g", "mcOnly" }, Sorted(new EasyMemSorter(result), Group("mcOnly", Efforts.Good, 80, 80, 80, 70), g));
        }

        [Fact]
        public void Cutoffs_AtEachBoundary()
        {
            // A fresh result has no ratios, so every cutoff string reads Missing and the derived
            // flags are null.
            var r = new WmtResult(null, null);
            Assert.Equal(SubtestCutoffStrings.Missing, r.IRCutoffString);
            Assert.Equal(SubtestCutoffStrings.Missing, r.MCCutoffString);
            Assert.Null(r.IRWorseThanChance);
            Assert.Null(r.PassEasySubtests);
            Assert.Null(r.EasyHardDiff);

            // DR reads Pass from 0.9 up, Fail below 0.85, Caution in between; the four ratios sit
            // on each side of both edges.
            var effort = new[] { (0.9m, SubtestCutoffStrings.Pass), (0.8999m, SubtestCutoffStrings.Caution),
                (0.85m, SubtestCutoffStrings.Caution), (0.8499m, SubtestCutoffStrings.Fail) };
            foreach (var c in effort)
            {
                r.DRScoreRatio = c.Item1;
                Assert.Equal(c.Item2, r.DRCutoffString);
            }
            // MC at 0.70 and PA at 0.50 still give Warning; anything above gives None.
            r.MCScoreRatio = 0.70m;
            r.PAScoreRatio = 0.50m;
            Assert.Equal(SubtestCutoffStrings.Warning, r.MCCutoffString);
            Assert.Equal(SubtestCutoffStrings.Warning, r.PACutoffString);
            r.MCScoreRatio = 0.7001m;
            r.PAScoreRatio = 0.5001m;
            Assert.Equal(SubtestCutoffStrings.None, r.MCCutoffString);
            Assert.Equal(SubtestCutoffStrings.None, r.PACutoffString);

            // IR at 0.35 counts as worse than chance; 0.3501 does not.
            r.IRScoreRatio = 0.35m;
            Assert.True(r.IRWorseThanChance);
            r.IRScoreRatio = 0.3501m;
            Assert.False(r.IRWorseThanChance);

            // With IR and DR at 0.9, passing the easy subtests hangs on CNS being above 0.825.
            r.IRScoreRatio = r.DRScoreRatio = 0.9m;
            r.CNSScoreRatio = 0.825m;
            Assert.False(r.PassEasySubtests);
            r.CNSScoreRatio = 0.8251m;
            Assert.True(r.PassEasySubtests);

            r.CNSScoreRatio = 0.9m;
            r.MCScoreRatio = 0.6m;
            r.PAScoreRatio = 0.6m;
            // EasyHardDiff stays null until FR is set; then 40 fits the easy mean of 90 less the
            // MC, PA and FR mean of (60+60+30)/3 = 50.
            Assert.Null(r.EasyHardDiff);
            r.FRScoreRatio = 0.3m;
            Assert.Equal(40m, r.EasyHardDiff);
        }
    }
}
