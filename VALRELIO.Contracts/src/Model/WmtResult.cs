using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using VALRELIO.Contracts.Helpers;
using log4net;
using OxyPlot;

namespace VALRELIO.Contracts.Model
{
	public class WmtResult : TestResult
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Fields

		#region Autoproperty Backing Fields

		/// <summary>
		/// The <see cref="Responses" /> property's name.
		/// </summary>
		public const string ResponsesPropertyName = "Responses";

		private ObservableCollection<WmtResponse> _responses = new ObservableCollection<WmtResponse>();

		/// <summary>
		/// The <see cref="FRIntrusions" /> property's name.
		/// </summary>
		public const string FRIntrusionsPropertyName = "FRIntrusions";

		private ObservableCollection<WmtFRIntrusion> _frIntrusions = new ObservableCollection<WmtFRIntrusion>();

		public const string LDFRIntrusionsPropertyName = "LDFRIntrusions";

		private ObservableCollection<WmtLDFRIntrusion> _ldfrIntrusions = new ObservableCollection<WmtLDFRIntrusion>();

		/// <summary>
		/// The <see cref="NextSubtest" /> property's name.
		/// </summary>
		public const string NextSubtestPropertyName = "NextSubtest";

		private WmtSubtestNames _nextSubtest;

		/// <summary>
		/// The <see cref="Subtests" /> property's name.
		/// </summary>
		public const string SubtestsPropertyName = "Subtests";

		private ObservableCollection<WmtSubtest> _subtests = new ObservableCollection<WmtSubtest>();

		/// <summary>
		/// The <see cref="IsIRCompleted" /> property's name.
		/// </summary>
		public const string IsIRCompletedPropertyName = "IsIRCompleted";

		private bool _isIRCompleted;

		/// <summary>
		/// The <see cref="IsDRCompleted" /> property's name.
		/// </summary>
		public const string IsDRCompletedPropertyName = "IsDRCompleted";

		private bool _isDRCompleted;

		/// <summary>
		/// The <see cref="IsMCCompleted" /> property's name.
		/// </summary>
		public const string IsMCCompletedPropertyName = "IsMCCompleted";

		private bool _isMCCompleted;

		/// <summary>
		/// The <see cref="IsPACompleted" /> property's name.
		/// </summary>
		public const string IsPACompletedPropertyName = "IsPACompleted";

		private bool _isPACompleted;

		/// <summary>
		/// The <see cref="IsFRCompleted" /> property's name.
		/// </summary>
		public const string IsFRCompletedPropertyName = "IsFRCompleted";

		private bool _isFRCompleted;

		/// <summary>
		/// The <see cref="IsLDFRCompleted" /> property's name.
		/// </summary>
		public const string IsLDFRCompletedPropertyName = "IsLDFRCompleted";

		private bool _isLDFRCompleted;

		/// <summary>
		/// The <see cref="IsAbortTestAdmin" /> property's name.
		/// </summary>
		public const string IsAbortTestAdminPropertyName = "IsAbortTestAdmin";

		private bool _isAbortTestAdmin;

		/// <summary>
		/// The <see cref="IRScoreRatio" /> property's name.
		/// </summary>
		public const string IRScoreRatioPropertyName = "IRScoreRatio";

		private decimal? _irScoreRatio;

		/// <summary>
		/// The <see cref="DRScoreRatio" /> property's name.
		/// </summary>
		public const string DRScoreRatioPropertyName = "DRScoreRatio";

		private decimal? _drScoreRatio;

		/// <summary>
		/// The <see cref="CNSScoreRatio" /> property's name.
		/// </summary>
		public const string CNSScoreRatioPropertyName = "CNSScoreRatio";

		private decimal? _cnsScoreRatio;

		/// <summary>
		/// The <see cref="MCScoreRatio" /> property's name.
		/// </summary>
		public const string MCScoreRatioPropertyName = "MCScoreRatio";

		private decimal? _mcScoreRatio;

		/// <summary>
		/// The <see cref="PAScoreRatio" /> property's name.
		/// </summary>
		public const string PAScoreRatioPropertyName = "PAScoreRatio";

		private decimal? _paScoreRatio;

		/// <summary>
		/// The <see cref="FRScoreRatio" /> property's name.
		/// </summary>
		public const string FRScoreRatioPropertyName = "FRScoreRatio";

		private decimal? _frScoreRatio;

		/// <summary>
		/// The <see cref="LDFRScoreRatio" /> property's name.
		/// </summary>
		public const string LDFRScoreRatioPropertyName = "LDFRScoreRatio";

		private decimal? _ldfrScoreRatio;

		/// <summary>
		/// The <see cref="IRAvgRT" /> property's name.
		/// </summary>
		public const string IRAvgRTPropertyName = "IRAvgRT";

		private double? _irAvgRT;

		/// <summary>
		/// The <see cref="DRAvgRT" /> property's name.
		/// </summary>
		public const string DRAvgRTPropertyName = "DRAvgRT";

		private double? _drAvgRT;

		/// <summary>
		/// The <see cref="MCAvgRT" /> property's name.
		/// </summary>
		public const string MCAvgRTPropertyName = "MCAvgRT";

		private double? _mcAvgRT;

		/// <summary>
		/// The <see cref="OralSubtestScores" /> property's name.
		/// </summary>
		public const string OralSubtestScoresPropertyName = "OralSubtestScores";

		private ObservableCollection<OralSubtestScore> _oralSubtestScores = new ObservableCollection<OralSubtestScore>();

		#endregion

		#region Auto-implemented Properties

		/// <summary>
		/// Sets and gets the Responses property.
		/// </summary>
		public ObservableCollection<WmtResponse> Responses
		{
			// This is rebuilt on demand if it was set to null, so scoring loops never see null
			// here. The other collections have no such guard.
			get { return _responses ?? (_responses = new ObservableCollection<WmtResponse>()); }
			set
			{
				Set(() => Responses, ref _responses, value);
			}
		}

		/// <summary>
		/// Sets and gets the FRIntrusions property.
		/// </summary>
		public virtual ObservableCollection<WmtFRIntrusion> FRIntrusions
		{
			get
			{
				return _frIntrusions;
			}

			set
			{
				Set(() => FRIntrusions, ref _frIntrusions, value);
			}
		}

		public ObservableCollection<WmtLDFRIntrusion> LDFRIntrusions
		{
			get
			{
				return _ldfrIntrusions;
			}

			set
			{
				Set(() => LDFRIntrusions, ref _ldfrIntrusions, value);
			}
		}

		/// <summary>
		/// Sets and gets the NextSubtest property.
		/// </summary>
		public virtual WmtSubtestNames NextSubtest
		{
			get
			{
				return _nextSubtest;
			}

			set
			{
				Set(() => NextSubtest, ref _nextSubtest, value);
			}
		}

		/// <summary>
		/// Sets and gets the Subtests property.
		/// </summary>
		public ObservableCollection<WmtSubtest> Subtests
		{
			get
			{
				return _subtests;
			}

			set
			{
				Set(() => Subtests, ref _subtests, value);
			}
		}

		/// <summary>
		/// Sets and gets the IsIRCompleted property.
		/// </summary>
		public bool IsIRCompleted
		{
			get
			{
				return _isIRCompleted;
			}

			set
			{
				Set(() => IsIRCompleted, ref _isIRCompleted, value);
			}
		}

		/// <summary>
		/// Sets and gets the IsDRCompleted property.
		/// </summary>
		public bool IsDRCompleted
		{
			get
			{
				return _isDRCompleted;
			}

			set
			{
				Set(() => IsDRCompleted, ref _isDRCompleted, value);
			}
		}

		public bool IsCNSCompleted
		{
			get
			{
				// CNS has no stored flag of its own. It counts as complete once both IR and DR
				// are.
				if(!_isIRCompleted || !_isDRCompleted)
					return false;
				return true;
			}
		}


		/// <summary>
		/// Sets and gets the IsMCCompleted property.
		/// </summary>
		public bool IsMCCompleted
		{
			get
			{
				return _isMCCompleted;
			}

			set
			{
				Set(() => IsMCCompleted, ref _isMCCompleted, value);
			}
		}

		/// <summary>
		/// Sets and gets the IsPACompleted property.
		/// </summary>
		public bool IsPACompleted
		{
			get
			{
				return _isPACompleted;
			}

			set
			{
				Set(() => IsPACompleted, ref _isPACompleted, value);
			}
		}

		/// <summary>
		/// Sets and gets the IsFRCompleted property.
		/// </summary>
		public virtual bool IsFRCompleted
		{
			get
			{
				return _isFRCompleted;
			}

			set
			{
				Set(() => IsFRCompleted, ref _isFRCompleted, value);
			}
		}

		/// <summary>
		/// Sets and gets the IsLDFRCompleted property.
		/// </summary>
		public bool IsLDFRCompleted
		{
			get
			{
				return _isLDFRCompleted;
			}

			set
			{
				Set(() => IsLDFRCompleted, ref _isLDFRCompleted, value);
			}
		}

		/// <summary>
		/// Sets and gets the IsAbortTestAdmin property.
		/// </summary>
		public bool IsAbortTestAdmin
		{
			get
			{
				return _isAbortTestAdmin;
			}

			set
			{
				Set(() => IsAbortTestAdmin, ref _isAbortTestAdmin, value);
			}
		}

		public bool? PassEasySubtests
		{
			get
			{
				// The pass flag is defined only when all three easy ratios exist. It fails if any
				// one of them is at or below 0.825, and the boundary value counts as failing.
				if(!_irScoreRatio.HasValue || !_drScoreRatio.HasValue || !_cnsScoreRatio.HasValue)
					return null;
				var isBelowCutoff = false;
				var effortScoreCutoff = .825m;
				if(_irScoreRatio.HasValue && _irScoreRatio.Value <= effortScoreCutoff)
					isBelowCutoff = true;
				else if (_drScoreRatio.HasValue && _drScoreRatio.Value <= effortScoreCutoff)
					isBelowCutoff = true;
				else if (_cnsScoreRatio.HasValue && _cnsScoreRatio.Value <= effortScoreCutoff)
					isBelowCutoff = true;
				return !isBelowCutoff;
			}
		}

		public decimal? MeanEasy
		{
			get
			{
				if(_irScoreRatio.HasValue && _drScoreRatio.HasValue && _cnsScoreRatio.HasValue)
				{
					// The mean of three ratios, scaled to percent. For example, (0.9 + 0.8 + 1.0)
					// / 3 * 100 = 90. It needs all three ratios, otherwise it is null.
					return ((_irScoreRatio.Value + _drScoreRatio.Value + _cnsScoreRatio.Value)/3)*100;
				}
				return null;
			}
		}

		public decimal? MeanHard
		{
			get
			{
				if(_mcScoreRatio.HasValue && _paScoreRatio.HasValue && _frScoreRatio.HasValue)
				{
					return ((_mcScoreRatio.Value + _paScoreRatio.Value + _frScoreRatio.Value)/3)*100;
				}
				return null;
			}
		}

		public decimal? EasyHardDiff
		{
			get
			{
				if(MeanEasy != null && MeanHard != null)
				{
					// The absolute difference, so it says nothing about which mean is higher.
					return Math.Abs(MeanEasy.Value - MeanHard.Value);
				}
				return null;
			}
		}

		public bool? IRWorseThanChance
		{
			get { return IsWorseThanChance(_irScoreRatio); }
		}

		public bool? DRWorseThanChance
		{
			get { return IsWorseThanChance(_drScoreRatio); }
		}

		public bool? CNSWorseThanChance
		{
			get { return IsWorseThanChance(_cnsScoreRatio); }
		}
		/// <summary>
		/// Returns true when the ratio is at or below 0.35, and null when the subtest has no ratio.
		/// </summary>
		private bool? IsWorseThanChance(decimal? scoreRatio)
		{
			if(scoreRatio.HasValue)
			{
				// Same 35% cutoff for all subtests
				if(scoreRatio.Value <= .35m)
					return true;
				return false;
			}
			return null;
		}

		public decimal? IRPcent
		{
			get { return _irScoreRatio.HasValue ? _irScoreRatio.Value*100: (decimal?) null; }
		}

		public decimal? DRPcent
		{
			get { return _drScoreRatio.HasValue ? _drScoreRatio.Value*100: (decimal?) null; }
		}

		public decimal? CNSPcent
		{
			get { return _cnsScoreRatio.HasValue ? _cnsScoreRatio.Value*100: (decimal?) null; }
		}

		public decimal? MCPcent
		{
			get { return _mcScoreRatio.HasValue ? _mcScoreRatio.Value*100: (decimal?) null; }
		}

		public decimal? PAPcent
		{
			get { return _paScoreRatio.HasValue ? _paScoreRatio.Value*100: (decimal?) null; }
		}

		public decimal? FRPcent
		{
			get { return _frScoreRatio.HasValue ? _frScoreRatio.Value*100 : (decimal?)null; }
		}

		public decimal? LDFRPcent
		{
			get { return _ldfrScoreRatio.HasValue ? _ldfrScoreRatio.Value*100 : (decimal?)null; }
		}

		/// <summary>
		/// Gets the z score of IRPcent
		/// </summary>
		public decimal? IR_Z { get; set; }

		/// <summary>
		/// Gets the z score of DRPcent
		/// </summary>
		public decimal? DR_Z { get; set; }

		/// <summary>
		/// Gets the z score of CNSPcent
		/// </summary>
		public decimal? CNS_Z { get; set; }

		/// <summary>
		/// Gets the z score of MCPcent
		/// </summary>
		public decimal? MC_Z { get; set; }

		/// <summary>
		/// Gets the z score of PAPcent
		/// </summary>
		public decimal? PA_Z { get; set; }

		/// <summary>
		/// Gets the z score of FRPcent
		/// </summary>
		public decimal? FR_Z { get; set; }

		/// <summary>
		/// Gets the z score of LDFRPcent
		/// </summary>
		public decimal? LDFR_Z { get; set; }

		/// <summary>
		/// Gets all the ZScores.
		/// </summary>
		[NotMapped]
		public List<decimal?> ZScores
		{
			get
			{
				// The order follows the subtests IR, DR, CNS, MC, PA, FR, LDFR, the same order as
				// the chart X positions.
				return new List<decimal?>
					{
						IR_Z, DR_Z, CNS_Z, MC_Z, PA_Z, FR_Z, LDFR_Z
					};
			}
		}

		public void SetZScores(CompGroup baseGroup)
		{
			// Every z-score is cleared first, so a subtest whose comparison mean is absent ends up
			// null instead of keeping an earlier value.
			IR_Z = DR_Z = CNS_Z = MC_Z = PA_Z = FR_Z = LDFR_Z = null;
			if(baseGroup.IR != null)
			{
				// The z-score compares the percentage (ratio * 100), not the raw ratio, so the
				// comparison group mean and SD must be in percent too.
				var zScore = ZScoreHelper.GetZScore(IRPcent, baseGroup.IR, baseGroup.IR_SD);
				IR_Z = zScore.HasValue ? new decimal?((decimal)zScore.Value) : null;
			}
			if(baseGroup.DR != null)
			{
				var zScore = ZScoreHelper.GetZScore(DRPcent, baseGroup.DR, baseGroup.DR_SD);
				DR_Z = zScore.HasValue ? new decimal?((decimal)zScore.Value) : null;
			}
			if(baseGroup.CNS != null)
			{
				var zScore = ZScoreHelper.GetZScore(CNSPcent, baseGroup.CNS, baseGroup.CNS_SD);
				CNS_Z = zScore.HasValue ? new decimal?((decimal)zScore.Value) : null;
			}
			if(baseGroup.MC != null)
			{
				var zScore = ZScoreHelper.GetZScore(MCPcent, baseGroup.MC, baseGroup.MC_SD);
				MC_Z = zScore.HasValue ? new decimal?((decimal)zScore.Value) : null;
			}
			if(baseGroup.PA != null)
			{
				var zScore = ZScoreHelper.GetZScore(PAPcent, baseGroup.PA, baseGroup.PA_SD);
				PA_Z = zScore.HasValue ? new decimal?((decimal)zScore.Value) : null;
			}
			if(baseGroup.FR != null)
			{
				var zScore = ZScoreHelper.GetZScore(FRPcent, baseGroup.FR, baseGroup.FR_SD);
				FR_Z = zScore.HasValue ? new decimal?((decimal)zScore.Value) : null;
			}
			if(baseGroup.LDFR != null)
			{
				var zScore = ZScoreHelper.GetZScore(LDFRPcent, baseGroup.LDFR, baseGroup.LDFR_SD);
				LDFR_Z = zScore.HasValue ? new decimal?((decimal)zScore.Value) : null;
			}
		}

		[NotMapped]
		public List<DataPoint> ZScoreDataPointsNoBlank
		{
			get
			{
				// The X positions 1..7 are fixed per subtest, so a missing subtest leaves a gap on
				// the axis rather than shifting the later points left.
				var datapoints = new List<DataPoint>(7);
				if(IR_Z != null)
					datapoints.Add(new DataPoint(1, (double)IR_Z.Value));
				if(DR_Z != null)
					datapoints.Add(new DataPoint(2, (double)DR_Z.Value));
				if(CNS_Z != null)
					datapoints.Add(new DataPoint(3, (double)CNS_Z.Value));
				if(MC_Z != null)
					datapoints.Add(new DataPoint(4, (double)MC_Z.Value));
				if(PA_Z != null)
					datapoints.Add(new DataPoint(5, (double)PA_Z.Value));
				if(FR_Z != null)
					datapoints.Add(new DataPoint(6, (double)FR_Z.Value));
				if(LDFR_Z != null)
					datapoints.Add(new DataPoint(7, (double)LDFR_Z.Value));
				return datapoints;
			}
		}

		[NotMapped]
		public List<DataPoint> DataPointsNoBlank
		{
			get
			{
				var datapoints = new List<DataPoint>(7);
				if(IRPcent != null)
					datapoints.Add(new DataPoint(1, (double)IRPcent.Value));
				if(DRPcent != null)
					datapoints.Add(new DataPoint(2, (double)DRPcent.Value));
				if(CNSPcent != null)
					datapoints.Add(new DataPoint(3, (double)CNSPcent.Value));
				if(MCPcent != null)
					datapoints.Add(new DataPoint(4, (double)MCPcent.Value));
				if(PAPcent != null)
					datapoints.Add(new DataPoint(5, (double)PAPcent.Value));
				if(FRPcent != null)
					datapoints.Add(new DataPoint(6, (double)FRPcent.Value));
				if(LDFRPcent != null)
					datapoints.Add(new DataPoint(7, (double)LDFRPcent.Value));
				return datapoints;
			}
		}

		[NotMapped]
		public List<SubtestPoint> SubtestPointsBlank
		{
			get
			{
				var datapoints = new List<SubtestPoint>(8);
				// The leading unlabelled point is always present, even when every subtest is
				// missing.
				datapoints.Add(new SubtestPoint(""));
				if(IRPcent != null)
					datapoints.Add(new SubtestPoint("IR", (double)IRPcent.Value));
				if(DRPcent != null)
					datapoints.Add(new SubtestPoint("DR", (double)DRPcent.Value));
				if(CNSPcent != null)
					datapoints.Add(new SubtestPoint("CNS", (double)CNSPcent.Value));
				if(MCPcent != null)
					datapoints.Add(new SubtestPoint("MC", (double)MCPcent.Value));
				if(PAPcent != null)
					datapoints.Add(new SubtestPoint("PA", (double)PAPcent.Value));
				if(FRPcent != null)
					datapoints.Add(new SubtestPoint("FR", (double)FRPcent.Value));
				if(LDFRPcent != null)
					datapoints.Add(new SubtestPoint("LDFR", (double)LDFRPcent.Value));
				return datapoints;
			}
		}

		public SubtestCutoffStrings IRCutoffString
		{
			get { return GetEffortScoreCutoffString(_irScoreRatio); }
		}
		public SubtestCutoffStrings DRCutoffString
		{
			get { return GetEffortScoreCutoffString(_drScoreRatio); }
		}
		public SubtestCutoffStrings CNSCutoffString
		{
			get { return GetEffortScoreCutoffString(_cnsScoreRatio); }
		}
		public SubtestCutoffStrings MCCutoffString
		{
			get {
				// MC warns at 0.70 or below, and PA below warns at 0.50 or below. These are
				// separate cutoffs from the three easy subtests.
				if(_mcScoreRatio != null)
				{
					if(_mcScoreRatio.Value <= .70m)
						return SubtestCutoffStrings.Warning;
					return SubtestCutoffStrings.None;
				}
				return SubtestCutoffStrings.Missing; }
		}
		public SubtestCutoffStrings PACutoffString
		{
			get
			{
				if(_paScoreRatio != null)
				{
					if(_paScoreRatio.Value <= .50m)
						return SubtestCutoffStrings.Warning;
					return SubtestCutoffStrings.None;
				}
				return SubtestCutoffStrings.Missing;
			}
		}

		/// <summary>
		/// Ratios of 0.9 and up pass, 0.85 up to 0.9 give a caution, and anything lower fails. A
		/// null ratio reports Missing rather than Fail.
		/// </summary>
		private SubtestCutoffStrings GetEffortScoreCutoffString(decimal? ratio)
		{
			if(ratio != null)
			{
				if(ratio.Value >= .9m)
					return SubtestCutoffStrings.Pass;
				else if(ratio.Value >= .85m)
					return SubtestCutoffStrings.Caution;
				return SubtestCutoffStrings.Fail;
			}
			return SubtestCutoffStrings.Missing;
		}

		/// <summary>
		/// Sets and gets the IRScoreRatio property.
		/// </summary>
		public decimal? IRScoreRatio
		{
			get
			{
				return _irScoreRatio;
			}

			set
			{
				Set(() => IRScoreRatio, ref _irScoreRatio, value);
			}
		}

		/// <summary>
		/// Sets and gets the DRScoreRatio property.
		/// </summary>
		public decimal? DRScoreRatio
		{
			get
			{
				return _drScoreRatio;
			}

			set
			{
				Set(() => DRScoreRatio, ref _drScoreRatio, value);
			}
		}

		/// <summary>
		/// Sets and gets the CNSScoreRatio property.
		/// </summary>
		public decimal? CNSScoreRatio
		{
			get
			{
				return _cnsScoreRatio;
			}

			set
			{
				Set(() => CNSScoreRatio, ref _cnsScoreRatio, value);
			}
		}

		/// <summary>
		/// Sets and gets the MCScoreRatio property.
		/// </summary>
		public decimal? MCScoreRatio
		{
			get
			{
				return _mcScoreRatio;
			}

			set
			{
				Set(() => MCScoreRatio, ref _mcScoreRatio, value);
			}
		}

		/// <summary>
		/// Sets and gets the PAScoreRatio property.
		/// </summary>
		public decimal? PAScoreRatio
		{
			get
			{
				return _paScoreRatio;
			}

			set
			{
				Set(() => PAScoreRatio, ref _paScoreRatio, value);
			}
		}

		/// <summary>
		/// Sets and gets the FRScoreRatio property.
		/// </summary>
		public decimal? FRScoreRatio
		{
			get
			{
				return _frScoreRatio;
			}

			set
			{
				Set(() => FRScoreRatio, ref _frScoreRatio, value);
			}
		}

		/// <summary>
		/// Sets and gets the LDFRScoreRatio property.
		/// </summary>
		public decimal? LDFRScoreRatio
		{
			get
			{
				return _ldfrScoreRatio;
			}

			set
			{
				Set(() => LDFRScoreRatio, ref _ldfrScoreRatio, value);
			}
		}

		/// <summary>
		/// Sets and gets the IRAvgRT property.
		/// </summary>
		public double? IRAvgRT
		{
			get
			{
				return _irAvgRT;
			}

			set
			{
				Set(() => IRAvgRT, ref _irAvgRT, value);
			}
		}

		/// <summary>
		/// Sets and gets the DRAvgRT property.
		/// </summary>
		public double? DRAvgRT
		{
			get
			{
				return _drAvgRT;
			}

			set
			{
				Set(() => DRAvgRT, ref _drAvgRT, value);
			}
		}

		/// <summary>
		/// Sets and gets the MCAvgRT property.
		/// </summary>
		public double? MCAvgRT
		{
			get
			{
				return _mcAvgRT;
			}

			set
			{
				Set(() => MCAvgRT, ref _mcAvgRT, value);
			}
		}

		/// <summary>
		/// Gets and sets the OralSubtestScores property.
		/// </summary>
		public virtual ObservableCollection<OralSubtestScore> OralSubtestScores
		{
			get
			{
				return _oralSubtestScores;
			}
			set
			{
				Set(() => OralSubtestScores, ref _oralSubtestScores, value);
			}
		}

		#endregion

		public bool IsOral
		{
			get
			{
				// Any oral score at all switches CalculateScore to oral-first scoring.
				if (_oralSubtestScores != null && _oralSubtestScores.Count > 0)
					return true;
				return false;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// This is the parameterless constructor for Entity Framework materialization. It does not
		/// set NextSubtest.
		/// </summary>
		private WmtResult() : base() { }

		public WmtResult(Patient patient, Language language) : base(patient, language)
		{
			// A new sitting always starts at Start.
			NextSubtest = WmtSubtestNames.Start;
		}

		#endregion

		#region Scoring functions

		public string AdministeredString
		{
			get
			{
				var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
				return String.Format("WMT administered " + TestDate.ToString(cultureInfo.DateTimeFormat.ShortDatePattern) + " "
					+ TestDate.ToString(cultureInfo.DateTimeFormat.LongTimePattern));
			}
		}

		/// <summary>
		/// Scores the Initial Recall subtest.
		/// </summary>
		/// <returns>
		/// Returns null if Initial Recall has not been completed yet.
		/// </returns>
		public int? GetIRScoreCount()
		{
			Log.Debug("START");
			int? totalScore = null;
			foreach(var response in Responses)
			{
				var scoreCount = response.IRScoreCount;
				if(scoreCount != null)
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += response.IRScoreCount.Value;
				}
			}
			// null means the subtest is not yet taken, and 0 means it was taken with nothing
			// scored. A completed subtest with no counted answers must still return 0 so that a
			// ratio is produced.
			if(totalScore == null && IsIRCompleted)
				totalScore = 0;
			Log.Debug("END totalScore:" + totalScore ?? "null");
			return totalScore;
		}

		/// <summary>
		/// Scores the Delayed Recall subtest.
		/// </summary>
		/// <returns>
		/// Returns null if Delayed Recall has not been completed yet.
		/// </returns>
		public int? GetDRScoreCount()
		{
			Log.Debug("START");
			int? totalScore = null;
			foreach(var response in Responses)
			{
				var scoreCount = response.DRScoreCount;
				if(scoreCount != null)
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += response.DRScoreCount.Value;
				}
			}
			if(totalScore == null && IsDRCompleted)
				totalScore = 0;
			Log.Debug("END totalScore:" + totalScore ?? "null");
			return totalScore;
		}

		/// <summary>
		/// Scores the CNS subtest.
		/// </summary>
		/// <returns>
		/// Returns null if the CNS subtest has not been completed yet.
		/// </returns>
		public int? GetCNSScoreCount()
		{
			Log.Debug("START");
			int? totalScore = null;
			foreach(var response in Responses)
			{
				// A CNS point is earned when the IR and DR answers agree about the expected item.
				// Either both match it or both miss it, so an answer that is wrong both times
				// still counts. Each response can add up to 2 points, one for the prompt and one
				// for the target, which is why the divisor is twice the response count.
				if(response.IRPrompt != null && response.DRPrompt != null)
				{
					if(response.IRPrompt.Item == response.WmtQ.Prompt.Item && response.DRPrompt.Item == response.WmtQ.Prompt.Item)
					{
						if(totalScore == null)
							totalScore = 0;
						totalScore += 1;
					}
					else if(response.IRPrompt.Item != response.WmtQ.Prompt.Item && response.DRPrompt.Item != response.WmtQ.Prompt.Item)
					{
						if(totalScore == null)
							totalScore = 0;
						totalScore += 1;
					}
				}
				if(response.IRTarget != null && response.DRTarget != null)
				{
					if(response.IRTarget.Item == response.WmtQ.Target.Item && response.DRTarget.Item == response.WmtQ.Target.Item)
					{
						if(totalScore == null)
							totalScore = 0;
						totalScore += 1;
					}
					else if(response.IRTarget.Item != response.WmtQ.Target.Item && response.DRTarget.Item != response.WmtQ.Target.Item)
					{
						if(totalScore == null)
							totalScore = 0;
						totalScore += 1;
					}
				}
			}
			// CNS falls back to 0 only when both IR and DR are completed, matching IsCNSCompleted.
			if(totalScore == null && IsIRCompleted && IsDRCompleted)
				totalScore = 0;
			Log.Debug("END totalScore:" + totalScore ?? "null");
			return totalScore;
		}

		/// <summary>
		/// Scores the Multiple Choice subtest.
		/// </summary>
		/// <returns>
		/// Returns null if the Multiple Choice subtest has not been completed yet.
		/// </returns>
		public int? GetMCScoreCount()
		{
			Log.Debug("START");
			int? totalScore = null;
			foreach(var response in Responses)
			{
				// MC matching is case-sensitive, unlike PA.
				if(response.MC != null && response.MC.Item != null && response.MC.Item == response.WmtQ.Target.Item)
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += 1;
				}
			}
			if(totalScore == null && IsMCCompleted)
				totalScore = 0;
			Log.Debug("END totalScore:" + totalScore ?? "null");
			return totalScore;
		}

		/// <summary>
		/// Scores the Picture Association subtest.
		/// </summary>
		/// <returns>
		/// Returns null if the Picture Association subtest has not been completed yet.
		/// </returns>
		public int? GetPAScoreCount()
		{
			Log.Debug("START");
			int? totalScore = null;
			foreach(var response in Responses)
			{
				// PA matching ignores case.
				if(response.PA != null && !String.IsNullOrEmpty(response.PA) && String.Equals(response.PA, response.WmtQ.Target.Item, StringComparison.OrdinalIgnoreCase))
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += 1;
				}
			}
			if(totalScore == null && IsPACompleted)
				totalScore = 0;
			Log.Debug("END totalScore:" + totalScore ?? "null");
			return totalScore;
		}

		/// <summary>
		/// Scores the Free Recall subtest.
		/// </summary>
		/// <returns>
		/// Returns null if the Free Recall subtest has not been completed yet.
		/// </returns>
		public int? GetFRScoreCount()
		{
			Log.Debug("START");
			int? totalScore = null;
			foreach(var response in Responses)
			{
				// FR and LDFR count an item as recalled when its value is above zero. Null, zero
				// and negative values add nothing.
				if(response.FRPrompt != null && response.FRPrompt > 0)
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += 1;
				}
				if(response.FRTarget != null && response.FRTarget > 0)
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += 1;
				}
			}
			if(totalScore == null && IsFRCompleted)
				totalScore = 0;
			Log.Debug("END totalScore:" + totalScore ?? "null");
			return totalScore;
		}

		/// <summary>
		/// Scores the Delayed Free Recall subtest.
		/// </summary>
		/// <returns>
		/// Returns null if the Delayed Free Recall subtest has not been completed yet.
		/// </returns>
		public int? GetLDFRScoreCount()
		{
			Log.Debug("START");
			int? totalScore = null;
			foreach(var response in Responses)
			{
				if(response.LDFRPrompt != null && response.LDFRPrompt > 0)
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += 1;
				}
				if(response.LDFRTarget != null && response.LDFRTarget > 0)
				{
					if(totalScore == null)
						totalScore = 0;
					totalScore += 1;
				}
			}
			if(totalScore == null && IsLDFRCompleted)
				totalScore = 0;
			Log.Debug("END totalScore:" + totalScore ?? "null");
			return totalScore;
		}

		/// <summary>
		/// Calculates score.
		/// </summary>
		public void CalculateScore()
		{
			// Typed responses fill only the ratios that oral scoring left null, so a subtest with
			// an oral score always keeps it, and a subtest without one falls back to the
			// responses. All seven properties are assigned at the end, even as null, so a rerun
			// clears any ratio that can no longer be derived.
			Log.Debug("START");

			// Initialize to null to be able to distingush oral subtest
			decimal? irScoreRatio = null;
			decimal? drScoreRatio = null;
			decimal? cnsScoreRatio = null;
			decimal? mcScoreRatio = null;
			decimal? paScoreRatio = null;
			decimal? frScoreRatio = null;
			decimal? ldfrScoreRatio = null;

			// Handle oral scoring
			if(IsOral)
			{
				Log.Debug("IsOral: true");
				irScoreRatio = GetOralScore(WmtSubtestNames.IR);
				drScoreRatio = GetOralScore(WmtSubtestNames.DR);
				cnsScoreRatio = GetOralScore(WmtSubtestNames.CNS);
				mcScoreRatio = GetOralScore(WmtSubtestNames.MC);
				paScoreRatio = GetOralScore(WmtSubtestNames.PA);
				frScoreRatio = GetOralScore(WmtSubtestNames.FR);
				ldfrScoreRatio = GetOralScore(WmtSubtestNames.LDFR);
			}

			// Fill in scores from the responses where no oral score was given
			if (Responses != null && Responses.Count > 0)
			{
				if(irScoreRatio == null && GetIRScoreCount() != null) 
				{
					// IR, DR, CNS, FR and LDFR each score two items per response, a prompt and a
					// target, so the divisor is twice the response count. For example, 40 points
					// over 25 responses gives 40 / 50 = 0.8. The cast to decimal comes before the
					// division so it is not integer division.
					irScoreRatio = (decimal)GetIRScoreCount() / (Responses.Count * 2);
					Log.Debug("irScoreRatio: " + irScoreRatio ?? "null");
				}
				if(drScoreRatio == null && GetDRScoreCount() != null)
				{
					drScoreRatio = (decimal)GetDRScoreCount() / (Responses.Count * 2);
					Log.Debug("drScoreRatio: " + drScoreRatio ?? "null");
				}
				if(cnsScoreRatio == null && GetCNSScoreCount() != null)
				{
					cnsScoreRatio = (decimal)GetCNSScoreCount() / (Responses.Count * 2);
					Log.Debug("cnsScoreRatio: " + cnsScoreRatio ?? "null");
				}
				if(mcScoreRatio == null && GetMCScoreCount() != null)
				{
					// MC and PA score one item per response, so the divisor is the plain count.
					// For example, 18 of 20 gives 0.9.
					mcScoreRatio = (decimal)GetMCScoreCount() / Responses.Count;
					Log.Debug("mcScoreRatio: " + mcScoreRatio);
				}
				if(paScoreRatio == null && GetPAScoreCount() != null)
				{
					paScoreRatio = (decimal)GetPAScoreCount() / Responses.Count;
					Log.Debug("paScoreRatio: " + paScoreRatio);
				}
				if(frScoreRatio == null && GetFRScoreCount() != null)
				{
					frScoreRatio = (decimal)GetFRScoreCount() / (Responses.Count * 2);
					Log.Debug("frScoreRatio: " + frScoreRatio);
				}
				if(ldfrScoreRatio == null && GetLDFRScoreCount() != null)
				{
					ldfrScoreRatio = (decimal)GetLDFRScoreCount() / (Responses.Count * 2);
					Log.Debug("ldfrScoreRatio: " + ldfrScoreRatio ?? "null");
				}

				// Reaction-time averages are recomputed only when responses exist. With no
				// responses the old IRAvgRT, DRAvgRT and MCAvgRT values stay in place.
				SetAvgRTs();
			}

			// Assign the scores (possibly even nulls)
			IRScoreRatio = irScoreRatio;
			DRScoreRatio = drScoreRatio;
			CNSScoreRatio = cnsScoreRatio;
			MCScoreRatio = mcScoreRatio;
			PAScoreRatio = paScoreRatio;
			FRScoreRatio = frScoreRatio;
			LDFRScoreRatio = ldfrScoreRatio;
		}
		private decimal? GetOralScore(WmtSubtestNames subtestName)
		{
			Log.Debug("START subtestName:" + subtestName ?? "null");
			decimal? ratio = null;
			if(_oralSubtestScores == null)
				Log.Error("_oralSubtestScores is null");
			// Only the first oral score for a subtest is used. Later duplicates are ignored. The
			// null check above only logs, so this line still runs when the collection is null.
			var score = OralSubtestScores.Where(o => o.Subtest.SubtestName == subtestName).FirstOrDefault();
			if(score != null)
			{
				if(score.Score != null)
					ratio = score.Score/100;
			}
			Log.Debug("END ratio:" + ratio ?? "null");
			return ratio;
		}

		public void SetAvgRTs()
		{
			Log.Debug("START");
			if(_responses != null)
			{
				if(_responses != null && _responses.Count > 0)
				{
					long? irTotalRT = null;
					long? drTotalRT = null;
					long? mcTotalRT = null;
					foreach(var response in _responses)
					{
						Log.Debug("resp: " + response ?? "null");
						if(response.IRPromptRT != null)
						{
							if(irTotalRT == null)
								irTotalRT = 0;
							// Prompt and target reaction times go into one IR total, and the DR
							// total is built the same way. The average therefore divides by twice
							// the response count, even when some times are missing.
							irTotalRT += response.IRPromptRT;
						}
						if(response.IRTargetRT != null)
						{
							if(irTotalRT == null)
								irTotalRT = 0;
							irTotalRT += response.IRTargetRT;
						}
						if(response.DRPromptRT != null)
						{
							if(drTotalRT == null)
								drTotalRT = 0;
							drTotalRT += response.DRPromptRT;
						}
						if(response.DRTargetRT != null)
						{
							if(drTotalRT == null)
								drTotalRT = 0;
							drTotalRT += response.DRTargetRT;
						}
						if(response.MCRT != null)
						{
							if(mcTotalRT == null)
								mcTotalRT = 0;
							mcTotalRT += response.MCRT;
						}
					}
					Log.Debug("IRTotalRT: " + irTotalRT ?? "null");
					Log.Debug("DRTotalRT: " + drTotalRT ?? "null");
					Log.Debug("MCTotalRT: " + mcTotalRT ?? "null");

					if(irTotalRT != null)
					{
						IRAvgRT = GetAverage(irTotalRT.Value, _responses.Count * 2);
						Log.Debug("IRAvgRT: " + IRAvgRT ?? "null");
					}
					if(drTotalRT != null)
					{
						DRAvgRT = GetAverage(drTotalRT.Value, _responses.Count * 2);
						Log.Debug("DRAvgRT: " + DRAvgRT ?? "null");
					}
					if(mcTotalRT != null)
					{
						MCAvgRT = GetAverage(mcTotalRT.Value, _responses.Count);
						Log.Debug("MCAvgRT: " + MCAvgRT ?? "null");
					}
				}
			}
		}
		/// <summary>
		/// The total is assumed to be in milliseconds and the result is in seconds. For example,
		/// 30000 over 20 gives 1.5. A count of zero or less yields NaN rather than throwing.
		/// </summary>
		private double GetAverage(long totalRT, int count)
		{
			if(count <= 0)
			{
				Log.Error("Can't divide by zero or negative count");
				return double.NaN;
			}
			return (double)totalRT/(double)count/1000.0;
		}
		#endregion
		/// <summary>
		///   Gets a string representing the current state of this WmtResult.
		/// </summary>
		/// <returns>
		///   A string representing the current state of this WmtResult.
		/// </returns>
		public override string ToString()
		{
			return LogHelper.GetStringFromList(Patient, _irScoreRatio, _drScoreRatio, _cnsScoreRatio, _mcScoreRatio,
			_paScoreRatio, _frScoreRatio, _ldfrScoreRatio, _irAvgRT, _drAvgRT, _mcAvgRT);
		}
	}
}
