/*
 * Shows a report for the result that OralWmtViewModel.SaveResult placed in WmtResultInstance. On
 * load it wraps that single result in a new list and takes the patient from it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Model;
using System.Collections.Generic;

namespace VALRELIO.ViewModel
{
	public class PatientReportViewModel : ViewModelBase
	{
		public const string TestResultsPropertyName = "TestResults";
		private List<WmtResult> _testResults = new List<WmtResult>();
		public const string PatientPropertyName = "Patient";
		private Patient _patient;

		public List<WmtResult> TestResults
		{
			get
			{
				return _testResults;
			}

			set
			{
				Set(() => TestResults, ref _testResults, value);
			}
		}

		public Patient Patient
		{
			get
			{
				return _patient;
			}

			set
			{
				Set(() => Patient, ref _patient, value);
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
						// A new list is created on each load, so only the current shared result is
						// shown, never results from earlier loads.
						TestResults = new List<WmtResult>();
						TestResults.Add(WmtResultInstance.Instance.WmtResult);

						Patient = WmtResultInstance.Instance.WmtResult.Patient;
					}));
			}
		}
	}
}
