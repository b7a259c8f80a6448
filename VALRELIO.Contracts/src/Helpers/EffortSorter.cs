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

            // The lower summed absolute difference sorts first. Equal totals tie.
            var xTotalScore = CalculateDifferenceSum(x);
            var yTotalScore = CalculateDifferenceSum(y);

            if (xTotalScore < yTotalScore) { return -1; }
            return xTotalScore > yTotalScore ? 1 : 0;
        }

        /// <summary>
        /// Each difference counts by its size: IR +5 and DR -5 sum to 10, not to an exact match's 0.
        /// </summary>
        private double CalculateDifferenceSum(CompGroup group)
        {
            var irDif = GetDifference(_result.IRPcent, group.IR);
            var drDif = GetDifference(_result.DRPcent, group.DR);
            var cnsDif = GetDifference(_result.CNSPcent, group.CNS);

            return Math.Abs(irDif) + Math.Abs(drDif) + Math.Abs(cnsDif);
        }

        public EffortSorter(WmtResult result) : base(result)
        {
        }
    }
}
