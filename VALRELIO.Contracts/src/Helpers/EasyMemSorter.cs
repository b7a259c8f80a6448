using System;
using System.Collections.Generic;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class EasyMemSorter : CompGroupCustomSorter, IComparer<CompGroup>
    {
        /// <summary>
        /// Null groups go last, then groups missing both MC and PA. The rest are ordered by average
        /// MC/PA distance from the patient, smallest first.
        /// </summary>
        public int Compare(CompGroup x, CompGroup y)
        {
            if (x == null)
            {
                return 1;
            }

            if (y == null)
            {
                return -1;
            }

            var xMCDif = 0.0; var xPADiff = 0.0;
            var yMCDif = 0.0; var yPADiff = 0.0;
            int xScoreCount = 0; int yScoreCount = 0;

            var missingEasyMem = CompareMissingEasyMem(x, y);
            if (missingEasyMem != 0)
            {
                return missingEasyMem;
            }

            xMCDif = GetDifferenceAndCount(_result.MCPcent, x.MC, ref xScoreCount);
            xPADiff = GetDifferenceAndCount(_result.PAPcent, x.PA, ref xScoreCount);
            yMCDif = GetDifferenceAndCount(_result.MCPcent, y.MC, ref yScoreCount);
            yPADiff = GetDifferenceAndCount(_result.PAPcent, y.PA, ref yScoreCount);

            // A group with no pair usable against the patient's scores sorts after one with a pair.
            if (xScoreCount == 0 || yScoreCount == 0)
            {
                return yScoreCount.CompareTo(xScoreCount);
            }

            // The absolute differences are summed, then divided by the number of pairs used. For
            // example, MC +6 and PA -2 give (6 + 2) / 2 = 4.
            var xMemDifAvg = (Math.Abs(xMCDif) + Math.Abs(xPADiff)) / xScoreCount;
            var yMemDifAvg = (Math.Abs(yMCDif) + Math.Abs(yPADiff)) / yScoreCount;

            var memDifAvg = xMemDifAvg - yMemDifAvg;

            // Averages within 0.1 count as tied, and the group with more usable scores ranks
            // first. Otherwise the larger average sorts later.
            if (Math.Abs(memDifAvg) < 0.1)
            {
                //if difference is 0 then check for number of valid memory scores
                if (xScoreCount > yScoreCount)
                {
                    return -1;
                }
                if (yScoreCount > xScoreCount)
                {
                    return 1;
                }
            }

            //differnece is either greater or less than 0
            if (memDifAvg > 0.0f)
            {
                return 1;
            }

            return memDifAvg < 0.0f ? -1 : 0;
        }

        public EasyMemSorter(WmtResult result) : base(result)
        {
        }
    }
}
