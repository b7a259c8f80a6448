/*
 * An optional percentage score for one WmtSubtest. ValidateScore checks it against the range 0 to
 * 100 and against the step size that SubtestDivisors gives for the subtest's item count.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;
using GalaSoft.MvvmLight;
using log4net;

namespace VALRELIO.Contracts.Model
{
    public struct SubtestDivisors
    {
        /// <summary>
        /// 100 / 40 = 2.5 and 100 / 20 = 5.
        /// </summary>
        public static readonly decimal OutOf40 = 2.5M;
        public static readonly decimal OutOf20 = 5M;
    }

    public class OralSubtestScore : ObservableObject
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string ScoreIsOutOfRange = "Please enter a percentage value between 0 and 100 for ";
        public const string ImpossibleScore = " has an impossible value";

        public int Id { get; set; }
        public WmtSubtest Subtest { get; set; }
        public decimal? Score { get; set; }
        [NotMapped]
        public decimal SubtestDivisor { get; set; }//dynamic

        /// <summary>
        /// Returns null when Score is null or valid, and a message otherwise. With a divisor of
        /// 2.5, 37.5 % 2.5 = 0 passes, 36 % 2.5 = 1 gives the impossible-value message, and 101
        /// gives the range message.
        /// </summary>
        public string ValidateScore()
        {
            Log.Debug("START");
            if (Score != null)
            {
                if (Score < 0 || Score > 100)
                {
                    Log.Debug(ScoreIsOutOfRange + Subtest);
                    return ScoreIsOutOfRange + Subtest;
                }
                decimal? remainder = Score % SubtestDivisor;
                if (remainder == null || remainder != 0)
                {
                    Log.Debug(Subtest.FullSubtestName + ImpossibleScore);
                    return Subtest.FullSubtestName + ImpossibleScore;
                }
            }
            Log.Debug("END - null");
            return null;
        }
       
  
        private OralSubtestScore()
        {
            
        }

        public OralSubtestScore(WmtSubtest subtest, decimal subtestDivisor)
        {
            Log.Debug("START subtest:" + (subtest?.ToString() ?? "null"));
            Subtest = subtest;
            SubtestDivisor = subtestDivisor;
            Log.Debug("END");
        }

        public override string ToString()
        {
            // Gives for example "IR:" with no score, or "IR:87.5" with one.
            string rslt = Subtest.SubtestName + ":";
            if(Score != null) {
                rslt = rslt + Score.Value;
            }
            return rslt;
        }    
    }
}
