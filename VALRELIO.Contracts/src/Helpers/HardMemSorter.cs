using System;
using System.Collections.Generic;
using VALRELIO.Contracts.Model;

// FR and LDFR are the hardest items to remember
namespace VALRELIO.Contracts.Helpers
{
    public class HardMemSorter : CompGroupCustomSorter, IComparer<CompGroup>
    {
        /// <summary>
        /// Effort grade is applied before memory closeness, so it can override FR and LDFR distance
        /// entirely.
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

            var xFRDif = 0.0; var xLDFRDif = 0.0;
            var yFRDif = 0.0; var yLDFRDif = 0.0;
            int xScoreCount = 0; int yScoreCount = 0;

            //calculating percentages to give effort a grade BEFORE using effort to sort comp groups
            var irPcent = _result.IRPcent;
            var drPcent = _result.DRPcent;
            var cnsPcent = _result.CNSPcent;
            // If any present IR, DR or CNS percentage is below 82.5, Poor-effort groups sort after
            // the rest. Only when all three are present and at least 90 do they sort before the
            // rest. Between the two, for example all three at 85, effort is ignored.
            decimal minimumPercentForUsableResults = (decimal)82.5;
            decimal minimumPercentForPoorResults = (decimal)90.0;

            if ((irPcent.HasValue && irPcent.Value < minimumPercentForUsableResults) ||
                (drPcent.HasValue && drPcent.Value < minimumPercentForUsableResults) ||
                (cnsPcent.HasValue && cnsPcent.Value < minimumPercentForUsableResults))
            {
                //put grade for effort  poor comp groups at the bottom
                if (x.Effort == Efforts.Poor && y.Effort != Efforts.Poor)
                {
                    return 1;
                }

                if (y.Effort == Efforts.Poor && x.Effort != Efforts.Poor)
                {
                    return -1;
                }
            }
            else if (irPcent.HasValue &&
                     irPcent.Value >= minimumPercentForPoorResults &&
                     drPcent.HasValue &&
                     drPcent.Value >= minimumPercentForPoorResults &&
                     cnsPcent.HasValue &&
                     cnsPcent.Value >= minimumPercentForPoorResults)
            {
                //push poor efforts categories to top by overriding memory scores
                if (x.Effort == Efforts.Poor && y.Effort != Efforts.Poor)
                {
                    return -1;
                }

                if (y.Effort == Efforts.Poor && x.Effort != Efforts.Poor)
                {
                    return 1;
                }
            }

            // This check runs after the effort check, so a Poor group lacking FR and LDFR can
            // still rank first.
            var missingHardMem = CompareMissingHardMem(x, y);
            if (missingHardMem != 0)
            {
                return missingHardMem;
            }

            xFRDif = GetDifferenceAndCount(_result.FRPcent, x.FR, ref xScoreCount);
            xLDFRDif = GetDifferenceAndCount(_result.LDFRPcent, x.LDFR, ref xScoreCount);
            yFRDif = GetDifferenceAndCount(_result.FRPcent, y.FR, ref yScoreCount);
            yLDFRDif = GetDifferenceAndCount(_result.LDFRPcent, y.LDFR, ref yScoreCount);

            // A group with no pair usable against the patient's scores sorts after one with a pair.
            if (xScoreCount == 0 || yScoreCount == 0)
            {
                return yScoreCount.CompareTo(xScoreCount);
            }

            // For example, FR -3 and LDFR +7 give (3 + 7) / 2 = 5. Within 0.1 the group with more
            // usable scores wins. Otherwise the larger average sorts later.
            var xMemDifAvg = (Math.Abs(xFRDif) + Math.Abs(xLDFRDif)) / xScoreCount;
            var yMemDifAvg = (Math.Abs(yFRDif) + Math.Abs(yLDFRDif)) / yScoreCount;

            var memDifAvg = xMemDifAvg - yMemDifAvg;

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

        public HardMemSorter(WmtResult result) : base(result)
        {
        }
    }
}
