/*
 * Builds and prints or previews a per-question report for one test result of the current patient.
 * The loaded command fills the patient's test results and preselects the one held by
 * WmtResultInstance. Print and preview both call CreateReport first, which reads the selected
 * result; print then sends the file loaded by the XPS service to the printer. Each command closes
 * the passed view when it finishes and a view was given.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Documents;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Model;
using VALRELIO.View;
using log4net;

namespace VALRELIO.ViewModel {
	public class PerQuestionReportBuilderViewModel : ReportBuilderViewModelBase {
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public PerQuestionReport Report;

		private RelayCommand _loadedCommand;
		public RelayCommand LoadedCommand {
			get {
				// Each command is created on first access and cached, so bindings always get the
				// same instance.
				return _loadedCommand ?? (_loadedCommand = new RelayCommand( () => {
						var p = WmtResultInstance.Instance.WmtResult.Patient;
						TestResults = _wmtService.GetWmtResultsByPatient(p).Select(_wmtService.LoadSubtestScores).ToObservableCollection();
						// FirstOrDefault yields null when the current result is not among the
						// patient's results, which leaves print and preview enabled.
						SelectedTestResult = _testResults.Where(tr => tr.Id == WmtResultInstance.Instance.WmtResult.Id).FirstOrDefault();
					} ));
			}
		}

		private RelayCommand<ICloseable> _printCommand;
		public RelayCommand<ICloseable> PrintCommand {
			get {
				// Enabled only when no result is selected or the selected result is not oral.
				return _printCommand ?? (_printCommand = new RelayCommand<ICloseable>( (v) => {
						CreateReport();
						Printing.PrintReport(_xpsService.LoadXpsFile());
						if (v != null) v.Close();
					},
					(v) => (_selectedTestResult == null || !_selectedTestResult.IsOral)));
			}
		}

		private RelayCommand<ICloseable> _previewCommand;
		public RelayCommand<ICloseable> PreviewCommand {
			get {
				return _previewCommand ?? (_previewCommand = new RelayCommand<ICloseable>( (v) => {
						try {
							CreateReport();
						}
						catch (Exception e) {
							Log.Error("Error Creating Report", e);
							// The failure is shown and the builder stays open, without a preview.
							_dialogService.ShowErrorMessage("Error Creating Report", e);
							return;
						}
						_dialogService.ShowDialog(new ReportView());
						if (v != null) v.Close();
					},
					(v) => (_selectedTestResult == null || !_selectedTestResult.IsOral)));
			}
		}

		private RelayCommand<ICloseable> _closeCommand;
		public RelayCommand<ICloseable> CloseCommand {
			get {
				return _closeCommand ?? (_closeCommand = new RelayCommand<ICloseable>( (v) => {
						if (v != null) v.Close();
					}));
			}
		}

		/// <summary>
		/// The finished report stays in the public Report field, and Finalize's document is
		/// returned.
		/// </summary>
		private FlowDocument CreateReport() {
			Report = new PerQuestionReport(_selectedTestResult);
			Report.AddReportPage();
			return Report.Finalize();
		}

		public PerQuestionReportBuilderViewModel(
			IWmtService wmtService,
			IValrelioDialogService dialogService,
			IXpsService xpsService) 
			: base(wmtService, dialogService, xpsService) {
		}
	}
}
