/*
 * When the view loads, this view model copies the current result from the shared WmtResultInstance
 * into TestResult. It then turns that result's three average response times into the TimingInfo
 * text for display. CloseCommand closes whatever ICloseable the view passes in. LoadedCommand must
 * run before TimingInfo holds any text, because nothing else sets it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Resources;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Shows the average response times of the shared result (WmtResultInstance) in seconds.
    /// </summary>
    public class TimingInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Read from resources on each get, with no backing field and no change notification.
        /// </summary>
        public string Title
        {
            get
            {
                return ValrelioResources.TimingInfoTitle;
            }
        }

        #region TestResult property
        public const string TestResultPropertyName = "TestResult";

        private WmtResult _testResult;

        public WmtResult TestResult
        {
            get
            {
                return _testResult;
            }

            set
            {
                Set(() => TestResult, ref _testResult, value);
            }
        }
        #endregion

        #region TimingInfo property
        public const string TimingInfoPropertyName = "TimingInfo";

        private string _timingInfo;

        /// <summary>
        /// TimingInfoFormatString filled with the IR, DR and MC average response times.
        /// </summary>
        public string TimingInfo
        {
            get
            {
                return _timingInfo;
            }

            set
            {
                Set(() => TimingInfo, ref _timingInfo, value);
            }
        }
        #endregion

        private RelayCommand _loadedCommand;
        public RelayCommand LoadedCommand
        {
            get
            {
                return _loadedCommand ?? (_loadedCommand = new RelayCommand(
                    () =>
                    {
                        // Read on every load rather than in the constructor, so reopening the view
                        // shows whatever result the shared instance holds at that time.
                        TestResult = WmtResultInstance.Instance.WmtResult;
                        // A null result yields an empty string instead of a formatting error;
                        // otherwise IR, DR and MC fill format arguments 0, 1 and 2 in that order.
                        TimingInfo = _testResult == null ? string.Empty :
                            string.Format(ValrelioResources.TimingInfoFormatString, _testResult.IRAvgRT, _testResult.DRAvgRT, _testResult.MCAvgRT);
                    }));
            }
        }

        private RelayCommand<ICloseable> _closeCommand;
        public RelayCommand<ICloseable> CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand<ICloseable>(
                    (v) =>
                    {
                        // With no window passed, the command does nothing.
                        if (v != null) v.Close();
                    }));
            }
        }

        public TimingInfoViewModel()
        {
        }
    }
}
