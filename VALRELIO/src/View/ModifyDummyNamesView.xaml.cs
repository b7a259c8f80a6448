/*
 * Code-behind for the dummy-names window; whenever the input changes it asks the view model to
 * re-evaluate the add and remove commands, and ICloseable lets commands close the window.
 */
namespace VALRELIO.View
{
    using System.Windows;
    using Contracts.Interfaces;
    using ViewModel;

    public partial class ModifyDummyNamesView : ICloseable
    {
        public ModifyDummyNamesView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Raised by the XAML on input changes; without it the add and remove buttons would keep a
        /// stale enabled state, since WPF re-queries RelayCommand only when told.
        /// </summary>
        private void Input_Changed(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as ModifyDummyNamesViewModel;
            if (vm != null)
            {
                vm.AddNameCommand.RaiseCanExecuteChanged();
                vm.RemoveNameCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
