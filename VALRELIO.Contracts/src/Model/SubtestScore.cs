/*
 * Pairs a Subtest with an optional score ratio. SubtestScores wraps a list of these and keeps the
 * caller's list instance rather than a copy.
 */
using System.Collections.Generic;

namespace VALRELIO.Contracts.Model
{
    public class SubtestScore
    {
        public Subtest Subtest { get; set; }
        public decimal? ScoreRatio { get; set; }

        public SubtestScore(Subtest subtest, decimal? scoreRatio)
        {
            Subtest = subtest;
            ScoreRatio = scoreRatio;
        }
    }

    public class SubtestScores
    {
        public List<SubtestScore> Scores { get; set; } 

        public SubtestScores(List<SubtestScore> scores)
        {
            Scores = scores;
        }
    }
}
