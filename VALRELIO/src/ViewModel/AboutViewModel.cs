namespace VALRELIO.ViewModel
{
    using System;
    using GalaSoft.MvvmLight;
    using VALRELIOProperties = Properties.Settings;
    using VALRELIOResources = Resources.Resources;

    public class AboutViewModel : ViewModelBase
    {
        public string Version
        {
            get
            {
                return VALRELIOResources.GetCurrentVersionString();
            }
        }

        public string CopyrightText
        {
            get
            {
                // The year is read from the local clock on every get, so the notice follows the
                // current year instead of a stored value.
                return VALRELIOProperties.Default.CopyrightStartText + DateTime.Now.Year;
            }
        }

        public AboutViewModel()
        {
        }
    }
}
