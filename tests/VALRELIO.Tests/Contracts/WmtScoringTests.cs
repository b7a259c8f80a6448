/*
 * Unit checks of scoring on in-memory results, with no database. CalculateScore turns responses
 * into per-subtest ratios and an average reaction time. SetZScores turns ratios into z-values
 * against a group's norms. NewQ builds a question whose item texts join a letter and the item
 * type, and the timing test reuses it.
 */
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using Xunit;

namespace VALRELIO.Tests.Contracts
{
    public class WmtScoringTests
    {
        internal static WmtQ NewQ(int qNum, string w)
        {
            // Item texts join the letter with a type tag, so two questions made with different
            // letters never share an item text.
            return new WmtQ(qNum, new WmtQItem(w + "P", WmtQItemType.Prompt), new WmtQItem(w + "T", WmtQItemType.Target, 0),
                new WmtQItem(w + "F", WmtQItemType.Foil, 1), new WmtQItem(w + "TF", WmtQItemType.TFoil, 2),
                new WmtQItem(w + "DF", WmtQItemType.DFoil, 3), new WmtQItem(w + "DTF", WmtQItemType.DTFoil, 4),
                new WmtQItem(w + "B", WmtQItemType.Bizarre, 5), new WmtQItem(w + "E1", WmtQItemType.Extra1, 6),
                new WmtQItem(w + "E2", WmtQItemType.Extra2, 7), true, false);
        }

        [Fact]
        public void CalculateScore_GivesRatiosOfKnownResponses()
        {
            var q1 = NewQ(1, "a");
            var q2 = NewQ(2, "b");
            var result = new WmtResult(new Patient(), null)
            {
                IsIRCompleted = true, IsDRCompleted = true, IsMCCompleted = true,
                IsPACompleted = true, IsFRCompleted = true, IsLDFRCompleted = true
            };
            result.Responses.Add(new WmtResponse(q1)
            {
                IRPrompt = q1.Prompt, IRTarget = q1.Target, DRPrompt = q1.Prompt, DRTarget = q1.DTFoil,
                MC = q1.Target, PA = "AT", FRPrompt = 1, FRTarget = 0, LDFRPrompt = 2,
                IRPromptRT = 1000, IRTargetRT = 3000
            });
            result.Responses.Add(new WmtResponse(q2)
            {
                IRPrompt = q2.Foil, IRTarget = q2.Target, DRPrompt = q2.DFoil, DRTarget = q2.Target,
                MC = q2.Foil, PA = "xyz", FRPrompt = 0, FRTarget = 0, LDFRPrompt = 0, LDFRTarget = 1
            });

            // IR gets both of q1 and only q2's target, 3 of 4 = 0.75; DR gets q1's prompt and q2's
            // target, 2 of 4 = 0.5; MC is right once in two.
            result.CalculateScore();

            Assert.Equal(0.75m, result.IRScoreRatio);
            Assert.Equal(0.5m, result.DRScoreRatio);
            Assert.Equal(0.75m, result.CNSScoreRatio);
            Assert.Equal(0.5m, result.MCScoreRatio);
            Assert.Equal(0.5m, result.PAScoreRatio);
            // FR has one nonzero count, q1's prompt, among four slots, giving 0.25.
            Assert.Equal(0.25m, result.FRScoreRatio);
            Assert.Equal(0.5m, result.LDFRScoreRatio);
            // IR reaction time: 1000 + 3000 ms over four trials, q2 having none, gives 1.0 s.
            Assert.Equal(1.0, result.IRAvgRT);
        }

        [Fact]
        public void SetZScores_UsesGroupSubtestNorms_NullWithoutSdOrWithZeroSd()
        {
            var group = new CompGroup();
            group.Subtests.Add(new CompGroupSubtest { Subtest = WmtSubtestNames.IR, Score = 90m, StdDev = 5m });
            group.Subtests.Add(new CompGroupSubtest { Subtest = WmtSubtestNames.DR, Score = 90m, StdDev = null });
            group.Subtests.Add(new CompGroupSubtest { Subtest = WmtSubtestNames.CNS, Score = 90m, StdDev = 0m });
            var result = new WmtResult(new Patient(), null) { IRScoreRatio = 0.8m, DRScoreRatio = 0.8m, CNSScoreRatio = 0.8m };

            result.SetZScores(group);

            // IR works out as (80 - 90) / 5 = -2 on the percent scale; a null or zero SD gives
            // null, and MC, with no group norm, is null too.
            Assert.Equal(-2m, result.IR_Z);
            Assert.Null(result.DR_Z);
            Assert.Null(result.CNS_Z);
            Assert.Null(result.MC_Z);
        }
    }
}
