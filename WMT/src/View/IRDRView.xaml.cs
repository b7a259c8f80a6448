using System.Windows;
using System.Windows.Threading;
using WMT.ViewModel;
using R = WMT.Resources.Resources;

namespace WMT.View
{
    /// <summary>
    /// The first trial loads with the view; after each answer the feedback colour shows for
    /// FeedbackColourTime (the Quick time in fast mode) before the next trial.
    /// </summary>
    public partial class IRDRView
    {
        public IRDRView()
        {
            InitializeComponent();
            Loaded += (s, e) => ((IRDRViewModel)DataContext).LoadNextCommand.Execute(null);
        }

        private void Word_Click(object sender, RoutedEventArgs e)
        {
            var vm = (IRDRViewModel)DataContext;
            Words.IsEnabled = false;
            var timer = new DispatcherTimer { Interval = (vm.WmtService.FastMode ? R.QuickFeedbackColourTime : R.FeedbackColourTime).TimeSpan };
            timer.Tick += (s, a) =>
            {
                timer.Stop();
                Words.IsEnabled = true;
                vm.LoadNextCommand.Execute(null);
            };
            timer.Start();
        }
    }
}
