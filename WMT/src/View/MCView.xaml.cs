using System.Windows;
using System.Windows.Threading;
using WMT.ViewModel;
using R = WMT.Resources.Resources;

namespace WMT.View
{
    /// <summary>
    /// The first question loads with the view; after each answer the feedback colour shows for
    /// FeedbackColourTime (the Quick time in fast mode) before the next question.
    /// </summary>
    public partial class MCView
    {
        public MCView()
        {
            InitializeComponent();
            Loaded += (s, e) => ((MCViewModel)DataContext).LoadNextCommand.Execute(null);
        }

        private void Item_Click(object sender, RoutedEventArgs e)
        {
            var vm = (MCViewModel)DataContext;
            Items.IsEnabled = false;
            Feedback.Visibility = Visibility.Visible;
            var timer = new DispatcherTimer { Interval = (vm.WmtService.FastMode ? R.QuickFeedbackColourTime : R.FeedbackColourTime).TimeSpan };
            timer.Tick += (s, a) =>
            {
                timer.Stop();
                Feedback.Visibility = Visibility.Hidden;
                Items.IsEnabled = true;
                vm.LoadNextCommand.Execute(null);
            };
            timer.Start();
        }
    }
}
