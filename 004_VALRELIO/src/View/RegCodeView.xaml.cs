namespace VALRELIO.View
{
    using System.Windows;
    using Contracts.Interfaces;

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
    }
}
