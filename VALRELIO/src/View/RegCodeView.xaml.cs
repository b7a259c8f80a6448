/*
 * Registration-code window: it focuses the name box on load. After every input change it has
 * SubmitCommand re-check whether it can run, and it does nothing unless DataContext is a
 * RegCodeViewModel.
 */
namespace VALRELIO.View
{
    using System.Windows;
    using Contracts.Interfaces;
    using ViewModel;

    public partial class RegCodeView : ICloseable
    {
        public RegCodeView()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.PsychNameTextBox.Focus();
        }

        private void Input_Changed(object sender, RoutedEventArgs e)
        {
            (this.DataContext as RegCodeViewModel)?.SubmitCommand.RaiseCanExecuteChanged();
        }
    }
}
