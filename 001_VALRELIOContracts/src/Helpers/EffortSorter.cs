using System;
using System.Collections.Generic;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class EffortSorter : CompGroupCustomSorter, IComparer<CompGroup>
    {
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

            // The lower absolute summed difference sorts first. Equal totals return 1, never 0.
            var xTotalScore = CalculateDifferenceSum(x);
            var yTotalScore = CalculateDifferenceSum(y);

            if (xTotalScore < yTotalScore) { return -1; }
            return 1;
        }

        /// <summary>
        /// Signed differences can cancel: IR +5 and DR -5 sum to 0, the same as an exact match.
        /// </summary>
        private double CalculateDifferenceSum(CompGroup group)
        {
            var irDif = GetDifference(_result.IRPcent, group.IR);
            var drDif = GetDifference(_result.DRPcent, group.DR);
            var cnsDif = GetDifference(_result.CNSPcent, group.CNS);

            return Math.Abs(irDif + drDif+ cnsDif);
        }

        public EffortSorter(WmtResult result) : base(result)
        {
        }
    }
}
