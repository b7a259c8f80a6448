using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VALRELIO.Contracts.Helpers;

namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// A comparison (norm) group. Its subtest means and SDs, in percent, come from Subtests. The Z
    /// and WA values are set against one patient result and are not stored.
    /// </summary>
    public class CompGroup : BaseEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public virtual Category Category { get; set; }
        public bool IsStd { get; set; }
        public bool IsBase { get; set; }
        public bool IsAdult { get; set; }
        public Efforts Effort { get; set; }
        public int N { get; set; }

        private ObservableCollection<CompGroupSubtest> _subtests = new ObservableCollection<CompGroupSubtest>();
        public virtual ObservableCollection<CompGroupSubtest> Subtests
        {
            get { return _subtests; }
            set { _subtests = value; }
        }

        #region Means and SDs

        [NotMapped] public decimal? IR { get { return GetScore(WmtSubtestNames.IR); } }
        [NotMapped] public decimal? DR { get { return GetScore(WmtSubtestNames.DR); } }
        [NotMapped] public decimal? CNS { get { return GetScore(WmtSubtestNames.CNS); } }
        [NotMapped] public decimal? MC { get { return GetScore(WmtSubtestNames.MC); } }
        [NotMapped] public decimal? PA { get { return GetScore(WmtSubtestNames.PA); } }
        [NotMapped] public decimal? FR { get { return GetScore(WmtSubtestNames.FR); } }
        [NotMapped] public decimal? LDFR { get { return GetScore(WmtSubtestNames.LDFR); } }

        [NotMapped] public decimal? IR_SD { get { return GetStdDev(WmtSubtestNames.IR); } }
        [NotMapped] public decimal? DR_SD { get { return GetStdDev(WmtSubtestNames.DR); } }
        [NotMapped] public decimal? CNS_SD { get { return GetStdDev(WmtSubtestNames.CNS); } }
        [NotMapped] public decimal? MC_SD { get { return GetStdDev(WmtSubtestNames.MC); } }
        [NotMapped] public decimal? PA_SD { get { return GetStdDev(WmtSubtestNames.PA); } }
        [NotMapped] public decimal? FR_SD { get { return GetStdDev(WmtSubtestNames.FR); } }
        [NotMapped] public decimal? LDFR_SD { get { return GetStdDev(WmtSubtestNames.LDFR); } }

        private CompGroupSubtest GetSubtest(WmtSubtestNames name)
        {
            return _subtests == null ? null : _subtests.FirstOrDefault(s => s.Subtest == name);
        }

        private decimal? GetScore(WmtSubtestNames name)
        {
            var subtest = GetSubtest(name);
            return subtest == null ? null : subtest.Score;
        }

        private decimal? GetStdDev(WmtSubtestNames name)
        {
            var subtest = GetSubtest(name);
            return subtest == null ? null : subtest.StdDev;
        }

        #endregion

        #region Selection

        public const string IsSelectedPropertyName = "IsSelected";
        private bool _isSelected;
        [NotMapped]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        public const string IsChartSelectedPropertyName = "IsChartSelected";
        private bool _isChartSelected;
        [NotMapped]
        public bool IsChartSelected
        {
            get { return _isChartSelected; }
            set { Set(() => IsChartSelected, ref _isChartSelected, value); }
        }

        public const string IsReportSelectedPropertyName = "IsReportSelected";
        private bool _isReportSelected;
        [NotMapped]
        public bool IsReportSelected
        {
            get { return _isReportSelected; }
            set { Set(() => IsReportSelected, ref _isReportSelected, value); }
        }

        #endregion

        #region Against a result

        /// <summary>
        /// The patient's z-scores against this group, set by SetZScores.
        /// </summary>
        [NotMapped] public decimal? IR_Z { get; set; }
        [NotMapped] public decimal? DR_Z { get; set; }
        [NotMapped] public decimal? CNS_Z { get; set; }
        [NotMapped] public decimal? MC_Z { get; set; }
        [NotMapped] public decimal? PA_Z { get; set; }
        [NotMapped] public decimal? FR_Z { get; set; }
        [NotMapped] public decimal? LDFR_Z { get; set; }

        /// <summary>
        /// The weighted average distance set by SetWeightedAvgValidityAndMemory.
        /// </summary>
        [NotMapped] public double WA { get; set; }

        public void SetZScores(WmtResult result)
        {
            IR_Z = GetZ(result.IRPcent, IR, IR_SD);
            DR_Z = GetZ(result.DRPcent, DR, DR_SD);
            CNS_Z = GetZ(result.CNSPcent, CNS, CNS_SD);
            MC_Z = GetZ(result.MCPcent, MC, MC_SD);
            PA_Z = GetZ(result.PAPcent, PA, PA_SD);
            FR_Z = GetZ(result.FRPcent, FR, FR_SD);
            LDFR_Z = GetZ(result.LDFRPcent, LDFR, LDFR_SD);
        }

        /// <summary>
        /// ZScoreHelper's z-score as a decimal.
        /// </summary>
        public static decimal? GetZ(decimal? value, decimal? mean, decimal? sd)
        {
            var z = ZScoreHelper.GetZScore(value, mean, sd);
            return z.HasValue ? (decimal?)z.Value : null;
        }

        /// <summary>
        /// How far the result lies from this group: the mean absolute difference in percent over the
        /// validity subtests (IR, DR, CNS) and over the memory subtests (MC, PA, FR, LDFR), the two
        /// weighted equally. Only subtests the result has and the group norms (above 0) count.
        /// Lower is a better fit. Stored in WA.
        /// </summary>
        public double SetWeightedAvgValidityAndMemory(WmtResult result)
        {
            var validity = MeanAbsDifference(new[] { result.IRPcent, result.DRPcent, result.CNSPcent }, new[] { IR, DR, CNS });
            var memory = MeanAbsDifference(new[] { result.MCPcent, result.PAPcent, result.FRPcent, result.LDFRPcent }, new[] { MC, PA, FR, LDFR });
            if (validity.HasValue && memory.HasValue)
                WA = (validity.Value + memory.Value) / 2;
            else
                WA = validity ?? memory ?? 0.0;
            return WA;
        }

        private static double? MeanAbsDifference(decimal?[] patientVals, decimal?[] groupVals)
        {
            var sum = 0.0;
            var count = 0;
            for (int i = 0; i < patientVals.Length; i++)
            {
                if (patientVals[i].HasValue && patientVals[i].Value >= 0 && groupVals[i].HasValue && groupVals[i].Value > 0)
                {
                    sum += Math.Abs((double)(patientVals[i].Value - groupVals[i].Value));
                    count++;
                }
            }
            return count == 0 ? (double?)null : sum / count;
        }

        #endregion

        /// <summary>
        /// Groups with the same stored Id are equal; unsaved groups only to themselves.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CompGroup;
            if (other == null)
                return false;
            if (Id == 0 || other.Id == 0)
                return ReferenceEquals(this, other);
            return Id == other.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
