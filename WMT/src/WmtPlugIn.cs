using System.ComponentModel.Composition;
using System.Windows;
using VALRELIO.Contracts;
using WMT.View;
using WMT.ViewModel;

namespace WMT
{
    /// <summary>
    /// The WMT test as the program's plug-in. Each element starts from fresh view models, so they
    /// take the WmtResult the host has set in WmtResultInstance.
    /// </summary>
    [Export(typeof(IPlugIn))]
    public class WmtPlugIn : IPlugIn
    {
        public string Name
        {
            get { return "WMT"; }
        }

        public FrameworkElement GetElement()
        {
            ViewModelLocator.Cleanup();
            return new MainView { DataContext = new ViewModelLocator().Main };
        }
    }
}
