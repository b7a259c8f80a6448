/*
 * Collects the seven oral subtest scores and the administration date for the current patient.
 * LoadedCommand fills the score list in a fixed order (IR, DR, CNS, MC, PA, FR, LDFR) and sets the
 * date to today. Validate and SetNextSubtest read scores by those index positions, so that order
 * must not change. OKCommand runs Validate and calls SaveResult only when the error list is empty.
 * SaveResult builds and scores a WmtResult, records which subtests are done, publishes the result
 * through WmtResultInstance for the report screen and stores it through the service.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace VALRELIO.ViewModel
{
	public class OralWmtViewModel : DateViewModel
	{
		private readonly IValrelioDialogService _dialogService;
		private readonly IWmtService _wmtService;

		public const string MissingIR = "Please enter a value for Immediate Recognition";
		public const string MustHaveDR = "If you have a CNS score you must also have a DR score";
		public const string MustHaveCNS = "If you have a DR score you must also have a CNS score";
		public const string MissingBeforeMC = "You cannot have a MC score without first having completed all sections before it";
		public const string MissingBeforePA = "You cannot have a PA score without first having completed all sections before it";
		public const string MissingBeforeFR = "You cannot have a FR score without first having completed all sections before it";
		public const string MissingBeforeLDFR = "You cannot have a LDFR score without first having completed all sections before it";
		public const string InvalidDate = "Please enter a valid administration date";
		public const string InvalidScores = "Something went wrong, please try again";

		public const string OralSubtestScoresPropertyName = "OralSubtestScores";
		private ObservableCollection<OralSubtestScore> _oralSubtestScores = new ObservableCollection<OralSubtestScore>();
		public ObservableCollection<OralSubtestScore> OralSubtestScores
		{
			get
			{
				return _oralSubtestScores;
			}
			set
			{
				Set<ObservableCollection<OralSubtestScore>>(() => OralSubtestScores, ref _oralSubtestScores, value);
			}
		}

		/// <summary>
		/// Validate replaces this list with a new one on each call, so it holds only the latest
		/// validation's errors.
		/// </summary>
		private List<string> _errors = new List<string>();
		public List<string> Errors
		{
			get
			{
				return _errors;
			}
		}

		public DateTime SelectedDate;

		public WmtSubtestNames NextSubtest;

		private RelayCommand<ICloseable> _okCommand;
		public RelayCommand<ICloseable> OKCommand
		{
			get
			{
				return _okCommand ?? (_okCommand = new RelayCommand<ICloseable>(
				(v) =>
				{
					// The view closes only after a save; on errors it stays open and all messages
					// appear in one box, one per line.
					List<string> errors = this.Validate();
					if (errors.Count == 0)
					{
						SaveResult();
						v.Close();
					}
					else
					{
						_dialogService.ShowMessageBox(String.Join("\r\n", errors.ToArray()), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}
				}));
			}
		}

		private RelayCommand<ICloseable> _fastModeCommand;
		public RelayCommand<ICloseable> FastModeCommand
		{
			get
			{
				return _fastModeCommand ?? (_fastModeCommand = new RelayCommand<ICloseable>(
				(v) =>
				{
					// Broadcasts a FastModeMessage to any registered recipient and closes the view
					// without validating or saving the entered scores.
					Messenger.Default.Send(new FastModeMessage());
					v.Close();
				}));
			}
		}

		public WmtResult SaveResult()
		{
			WmtResult result = new WmtResult(Patient, null);
			// Assumes Validate has passed: the nullable year and day are read with .Value, and the
			// date must exist, or this line throws.
			result.TestDate = new DateTime(SelectedYear.Value, (int)SelectedMonth, SelectedDay.Value);

			result.OralSubtestScores = OralSubtestScores;
			result.CalculateScore();

			SetNextSubtest(result);

			// This shared slot is read by PatientReportViewModel's LoadedCommand to show this
			// result.
			WmtResultInstance.Instance.WmtResult = result;

			return _wmtService.AddResult(result);
		}

		public void SetNextSubtest(WmtResult rslt)
		{
			// All flags are reset first, then each non-null score in index order overwrites
			// NextSubtest, so the last entered subtest decides it. Example: scores at indices 0, 1
			// and 2 give DR, then MC, then MC, ending at MC with only IR and DR marked complete.
			rslt.NextSubtest = WmtSubtestNames.Start;

			rslt.IsIRCompleted = false;
			rslt.IsDRCompleted = false;
			rslt.IsMCCompleted = false;
			rslt.IsPACompleted = false;
			rslt.IsFRCompleted = false;
			rslt.IsLDFRCompleted = false;

			if (this.OralSubtestScores[0].Score != null)
			{
				rslt.NextSubtest = WmtSubtestNames.DR;
				rslt.IsIRCompleted = true;
			}

			if (this.OralSubtestScores[1].Score != null)
			{
				rslt.NextSubtest = WmtSubtestNames.MC;
				rslt.IsDRCompleted = true;
			}

			// A CNS score (index 2) sets the next subtest to MC but sets no completion flag of its
			// own.
			if (this.OralSubtestScores[2].Score != null)
			{
				rslt.NextSubtest = WmtSubtestNames.MC;
			}

			if (this.OralSubtestScores[3].Score != null)
			{
				rslt.NextSubtest = WmtSubtestNames.PA;
				rslt.IsMCCompleted = true;
			}

			if (this.OralSubtestScores[4].Score != null)
			{
				rslt.NextSubtest = WmtSubtestNames.FR;
				rslt.IsPACompleted = true;
			}

			if (this.OralSubtestScores[5].Score != null)
			{
				rslt.NextSubtest = WmtSubtestNames.LDFR;
				rslt.IsFRCompleted = true;
			}

			if (this.OralSubtestScores[6].Score != null)
			{
				rslt.NextSubtest = WmtSubtestNames.Finished;
				rslt.IsLDFRCompleted = true;
			}
		}

		public List<String> Validate()
		{
			_errors = new List<string>();

			// Check values for each score
			foreach (OralSubtestScore score in OralSubtestScores)
			{
				// Each score's own range check runs only when a score was entered; empty scores
				// are left to the ordering checks below.
				if (score.Score != null)
				{
					String scoreErr = score.ValidateScore();
					if (!String.IsNullOrEmpty(scoreErr))
					{
						_errors.Add(scoreErr);
					}
				}
			}

			// Without IR none of the ordering checks run, so a missing IR reports that one error
			// and no chain of follow-on errors.
			if (OralSubtestScores[0].Score == null)
			{
				_errors.Add(MissingIR);
			}
			else
			{
				// DR and CNS must be both present or both absent, and each later subtest (MC, PA,
				// FR, LDFR) needs the one directly before it.
				if (OralSubtestScores[1].Score == null && OralSubtestScores[2].Score != null)
				{
					_errors.Add(MustHaveDR);
				}

				if (OralSubtestScores[1].Score != null && OralSubtestScores[2].Score == null)
				{
					_errors.Add(MustHaveCNS);
				}

				if (OralSubtestScores[3].Score != null && OralSubtestScores[2].Score == null)
				{
					_errors.Add(MissingBeforeMC);
				}

				if (OralSubtestScores[4].Score != null && OralSubtestScores[3].Score == null)
				{
					_errors.Add(MissingBeforePA);
				}

				if (OralSubtestScores[5].Score != null && OralSubtestScores[4].Score == null)
				{
					_errors.Add(MissingBeforeFR);
				}

				if (OralSubtestScores[6].Score != null && OralSubtestScores[5].Score == null)
				{
					_errors.Add(MissingBeforeLDFR);
				}
			}

			// The || chain short-circuits, so DaysInMonth runs only when year, month and day are
			// set and the year is within 1 to 9999, the range DateTime.DaysInMonth accepts.
			// Example: February, day 29 in a non-leap year fails the last check.
			if (SelectedYear == null || SelectedMonth == Month.NoSelection || SelectedDay == null
				|| SelectedYear < 1 || SelectedYear > 9999 || SelectedDay < 1
				|| SelectedDay > DateTime.DaysInMonth(SelectedYear.Value, (int)SelectedMonth))
			{
				_errors.Add(InvalidDate);
			}

			return _errors;
		}

		public OralWmtViewModel(IWmtService wmtService, IValrelioDialogService dialogService)
		{
			_wmtService = wmtService;
			_dialogService = dialogService;
		}

		private RelayCommand<ICloseable> _cancelCommand;
		public RelayCommand<ICloseable> CancelCommand
		{
			get
			{
				return _cancelCommand ?? (_cancelCommand = new RelayCommand<ICloseable>(
				(v) =>
				{
					v.Close();
				}));
			}
		}

		private RelayCommand _loadedCommand;
		public RelayCommand LoadedCommand
		{
			get
			{
				return _loadedCommand ?? (_loadedCommand = new RelayCommand(
					() =>
					{
						Patient = _wmtService.GetCurrentPatient();

						SelectedYear = DateTime.Now.Year;
						try
						{
							// The invariant-culture three-letter month name is parsed into Month.
							// If no member matches, Enum.Parse throws, the error is logged and
							// SelectedMonth keeps its previous value.
							SelectedMonth = (Month)Enum.Parse(typeof(Month), DateTime.Now.ToString("MMM", System.Globalization.CultureInfo.InvariantCulture));
						}
						catch (Exception ex)
						{
							Log.Error("Error parsing DateTime.Now's month to Enum", ex);
						}
						SelectedDay = DateTime.Now.Day;

						// A fresh collection replaces any earlier scores, and every Score starts
						// null, meaning not entered. The divisors set each scale: MC and PA use
						// OutOf20, and the rest use OutOf40.
						OralSubtestScores = new ObservableCollection<OralSubtestScore>
						{
							new OralSubtestScore(new WmtSubtest(WmtSubtestNames.IR), SubtestDivisors.OutOf40){Score = null},
							new OralSubtestScore(new WmtSubtest(WmtSubtestNames.DR), SubtestDivisors.OutOf40){Score = null},
							new OralSubtestScore(new WmtSubtest(WmtSubtestNames.CNS), SubtestDivisors.OutOf40){Score = null},
							new OralSubtestScore(new WmtSubtest(WmtSubtestNames.MC), SubtestDivisors.OutOf20){Score = null},
							new OralSubtestScore(new WmtSubtest(WmtSubtestNames.PA), SubtestDivisors.OutOf20){Score = null},
							new OralSubtestScore(new WmtSubtest(WmtSubtestNames.FR), SubtestDivisors.OutOf40){Score = null},
							new OralSubtestScore(new WmtSubtest(WmtSubtestNames.LDFR), SubtestDivisors.OutOf40){Score = null}
						};
					}));
			}
		}
	}
}
