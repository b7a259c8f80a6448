using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using System.Collections.ObjectModel;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Holds what the report screens share: the services, one patient's results and the selected
    /// result.
    /// </summary>
    public abstract class ReportBuilderViewModelBase : ViewModelBase
    {
        protected readonly IWmtService _wmtService;
        protected readonly IValrelioDialogService _dialogService;
        protected readonly IXpsService _xpsService;

        #region SelectedTestResult property
        public const string SelectedTestResultPropertyName = "SelectedTestResult";

        protected WmtResult _selectedTestResult = null;

        /// <summary>
        /// Gets and sets the SelectedTestResult property.  This also changes the Patient
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public WmtResult SelectedTestResult
        {
            get
            {
                return _selectedTestResult;
            }

            set
            {
                // A null value, as when the list drops its selection, leaves Patient and the shared
                // result as they are. Selecting a result also makes it the application-wide
                // WmtResultInstance result.
                Set(() => SelectedTestResult, ref _selectedTestResult, value);
                if (_selectedTestResult == null) return;
                Patient = _selectedTestResult.Patient;
                WmtResultInstance.Instance.WmtResult = _selectedTestResult;
            }
        }
        #endregion

        #region Patient property
        /// <summary>
        /// Gets and sets the Patient property.
        /// </summary>
        public Patient Patient { get; set; }
        #endregion

        #region TestResults property
        public const string TestResultsPropertyName = "TestResults";

        /// <summary>
        /// Starts empty rather than null, so bindings have a list before any results load.
        /// </summary>
        protected ObservableCollection<WmtResult> _testResults = new ObservableCollection<WmtResult>();

        /// <summary>
        /// Sets and gets the TestResults property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<WmtResult> TestResults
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
        #endregion

        public ReportBuilderViewModelBase(IWmtService wmtService, IValrelioDialogService dialogService, IXpsService xpsService)
        {
            _wmtService = wmtService;
            _dialogService = dialogService;
            _xpsService = xpsService;
        }
        
    }
}
