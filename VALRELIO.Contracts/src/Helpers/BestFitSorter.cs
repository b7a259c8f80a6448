using System;
using System.Collections.Generic;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class BestFitSorter : CompGroupCustomSorter, IComparer<CompGroup>
    {
        /// <summary>
        /// Puts the best fit first. Null groups go last, then groups missing both FR and LDFR, then
        /// groups ordered by weighted average with the lower value first.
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

            int missingHardMem = CompareMissingHardMem(x, y);
            if (missingHardMem != 0)
            {
                return missingHardMem;
            }

            // Counts non-zero scores per group, only for measures where the patient has a
            // percentage. Negative values count here, unlike in the base helpers. These counts are
            // used only to break near-ties.
            int xValidMemoryScores = 0;
            int yValidMemoryScores = 0;

            if (_result.MCPcent != null)
            {
                if (x.MC != null)
                {
                    if (x.MC.Value != 0)
                    {
                        xValidMemoryScores++;
                    }
                }

                if (y.MC != null)
                {
                    if (y.MC.Value != 0)
                    {
                        yValidMemoryScores++;
                    }
                }
            }

            if (_result.PAPcent != null)
            {
                if (x.PA != null)
                {
                    if (x.PA.Value != 0)
                    {
                        xValidMemoryScores++;
                    }
                }

                if (y.PA != null)
                {
                    if (y.PA.Value != 0)
                    {
                        yValidMemoryScores++;
                    }
                }
            }

            if (_result.FRPcent != null)
            {
                if (x.FR != null)
                {
                    if (x.FR.Value != 0)
                    {
                        xValidMemoryScores++;
                    }
                }

                if (y.FR != null)
                {
                    if (y.FR.Value != 0)
                    {
                        yValidMemoryScores++;
                    }
                }
            }

            if (_result.LDFRPcent != null)
            {
                if (x.LDFR != null)
                {
                    if (x.LDFR.Value != 0)
                    {
                        xValidMemoryScores++;
                    }
                }

                if (y.LDFR != null)
                {
                    if (y.LDFR.Value != 0)
                    {
                        yValidMemoryScores++;
                    }
                }
            }

            // Averages within 0.1 of each other count as tied, and the group with more counted
            // scores ranks first. Otherwise, or when counts are equal, the higher average sorts
            // later. An exact tie returns 0.
            var x_weightedAvg = x.SetWeightedAvgValidityAndMemory(_result);
            var y_weightedAvg = y.SetWeightedAvgValidityAndMemory(_result);

            //difference between the 2 values being sorted as floats
            var weightedAvgDifference = x_weightedAvg - y_weightedAvg;

            //compared as floats to be split into beween pos or neg difference
            if (Math.Abs(weightedAvgDifference) < 0.1)
            {
                //if difference is 0 then check for number of valid memory scores
                if (xValidMemoryScores > yValidMemoryScores) return -1;
                if (yValidMemoryScores > xValidMemoryScores) return 1;
            }

            //differnece is either greater or less than 0
            if (weightedAvgDifference > 0.0f)
            {
                return 1;
            }

            return weightedAvgDifference < 0.0f ? -1 : 0;
        }

        public BestFitSorter(WmtResult result) : base(result)
        {
        }
    }
}
