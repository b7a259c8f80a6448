using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    /// <summary>
    /// Base for comparison-group comparers. It holds the patient's result, whose percentages each
    /// group is measured against.
    /// </summary>
    public class CompGroupCustomSorter
    {
        protected WmtResult _result;

        /// <summary>
        /// A group lacking both FR and LDFR (null or not positive) sorts after one that has either.
        /// Two groups that both lack them tie.
        /// </summary>
        protected int CompareMissingHardMem(CompGroup x, CompGroup y)
        {
            if (x.FR == null || x.FR.Value <= 0)
            {
                if (x.LDFR == null || x.LDFR.Value <= 0)
                {
                    // x missing FR and LDFR; a y missing them too ties
                    return (y.FR == null || y.FR.Value <= 0) && (y.LDFR == null || y.LDFR.Value <= 0) ? 0 : 1;
                }
            }

            if (y.FR == null || y.FR.Value <= 0)
            {
                if (y.LDFR == null || y.LDFR.Value <= 0)
                {
                    // y missing FR and LDFR
                    return -1;
                }
            }

            return 0; // neither X nor Y are missing FR and LDFR
        }

        protected int CompareMissingEasyMem(CompGroup x, CompGroup y)
        {
            if (x.MC == null || x.MC.Value <= 0)
            {
                if (x.PA == null || x.PA.Value <= 0)
                {
                    // x missing MC and PA; a y missing them too ties
                    return (y.MC == null || y.MC.Value <= 0) && (y.PA == null || y.PA.Value <= 0) ? 0 : 1;
                }
            }

            if (y.MC == null || y.MC.Value <= 0)
            {
                if (y.PA == null || y.PA.Value <= 0)
                {
                    // y missing MC and PA
                    return -1;
                }
            }

            return 0; // neither X nor Y are missing MC and PA
        }

        /// <summary>
        /// Returns patient minus group, or 0 when either value is null or negative; zero values
        /// still count. For example, 80 and 72.5 give 7.5.
        /// </summary>
        protected double GetDifference(decimal? patientVal, decimal? groupVal)
        {
            var difference = 0.0;

            if (patientVal.HasValue &&
                patientVal.Value >= 0 &&
                groupVal.HasValue &&
                groupVal.Value >= 0)
            {
                difference = (double)(patientVal.Value - groupVal.Value);
            }

            return difference;
        }

        /// <summary>
        /// Unlike GetDifference, the group value must be strictly positive. count grows only for
        /// pairs actually used, so callers can average over it.
        /// </summary>
        protected double GetDifferenceAndCount(decimal? patientVal, decimal? groupVal, ref int count)
        {
            var difference = 0.0;

            if (patientVal.HasValue &&
                patientVal.Value >= 0 &&
                groupVal.HasValue &&
                groupVal.Value > 0)
            {
                var diff = patientVal - groupVal;
                difference = (double)diff.Value;
                count++;
            }

            return difference;
        }

        public CompGroupCustomSorter(WmtResult result)
        {
            _result = result;
        }
    }
}
