/*
 * Code-behind for the per-question report builder window; selection changes in the XAML make the
 * view model re-check whether print and preview can run, and ICloseable lets those commands close
 * it.
 */
namespace VALRELIO.View
{
    using System.Windows;
    using Contracts.Interfaces;
    using ViewModel;

    public partial class PerQuestionReportBuilderView : ICloseable
    {
        public PerQuestionReportBuilderView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Without this call, print and preview would keep the enabled state they had before the
        /// selection changed.
        /// </summary>
        private void Selection_Changed(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as PerQuestionReportBuilderViewModel;
            if (vm != null)
            {
                vm.PrintCommand.RaiseCanExecuteChanged();
                vm.PreviewCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
