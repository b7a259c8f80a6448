/*
 * Abstract design-time base for test view models that share one result object and a command to
 * move to the next subtest. The result is taken from the WmtResultInstance singleton at
 * construction, and the service is fetched from the service locator. Derived classes override
 * ExecuteSetNextSubtestCommand to act, because the base version does nothing.
 */
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;

using GalaSoft.MvvmLight;
using CommonServiceLocator;
using WMT.Properties;


using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Resources;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using WMT.Business;

using System.Media;

namespace WMT.Design
{
    public abstract class DesignTestViewModel : ViewModelBase
    {
        public IWmtService WmtService
        {
            get
            {
                // Looked up on every get rather than stored.
                return ServiceLocator.Current.GetInstance<IWmtService>();
            }
        }

        private WmtResult _wmtResult;
        public WmtResult WmtResult
        {
            get { return _wmtResult; }
            set { Set(() => WmtResult, ref _wmtResult, value); }
        }

        public DesignTestViewModel()
        {
            _wmtResult = WmtResultInstance.Instance.WmtResult;
        }

        #region Commands

        private RelayCommand _setNextSubtestCommand;
        /// <summary>
        /// Gets the SetNextSubtestCommand.
        /// </summary>
        public RelayCommand SetNextSubtestCommand
        {
            get
            {
                return _setNextSubtestCommand
                    ?? (_setNextSubtestCommand = new RelayCommand(ExecuteSetNextSubtestCommand));
            }
        }

        protected virtual void ExecuteSetNextSubtestCommand()
        {
        }

        #endregion
    }
}
