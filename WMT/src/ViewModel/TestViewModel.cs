using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.ViewModel;
using CommonServiceLocator;

namespace WMT.ViewModel
{
    public abstract class TestViewModel : ValrelioViewModelBase
    {
        public IWmtService WmtService
        {
            // The service is resolved from the locator on every access, not cached.
            get { return ServiceLocator.Current.GetInstance<IWmtService>(); }
        }

        private WmtResult _wmtResult;

        public WmtResult WmtResult
        {
            get { return _wmtResult; }
            set { Set(() => WmtResult, ref _wmtResult, value); }
        }

        private RelayCommand _setNextSubtestCommand;

        public RelayCommand SetNextSubtestCommand
        {
            get { return _setNextSubtestCommand ?? (_setNextSubtestCommand = new RelayCommand(ExecuteSetNextSubtestCommand)); }
        }

        /// <summary>
        /// The default does nothing, so SetNextSubtestCommand has an effect only in subclasses that
        /// override this.
        /// </summary>
        protected virtual void ExecuteSetNextSubtestCommand()
        {
        }


        public TestViewModel()
        {
            // This runs before derived constructors, so they can read WmtResult and its Language.
            WmtResult = WmtResultInstance.Instance.WmtResult;
            if (_wmtResult.Language == null)
            {
                // A missing language is set to the service default, so paths built from
                // Language.Name in derived constructors have a value.
                WmtResult.Language = WmtService.GetDefaultLanguage();
            }
        }



    }
}
