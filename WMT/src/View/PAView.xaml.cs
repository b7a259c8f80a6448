using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using WMT.ViewModel;
using VALRELIO.Contracts.Model;

namespace WMT.View
{
    public partial class PAView
    {
        public PAView()
        {
            InitializeComponent();
            DataContext = new PAViewModel();
        }

        /// <summary>
        /// Lets the examiner type the word actually said; selecting the old text first means typing
        /// replaces it.
        /// </summary>
        private void IncorrectButton_Click(object sender, RoutedEventArgs e)
        {
            ActualResponseTextBox.IsEnabled = true;
            ActualResponseTextBox.SelectAll();
            ActualResponseTextBox.Focus();
        }

        /// <summary>
        /// Shared by Correct, Previous and Next, so any of them locks the response box again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ActualResponseTextBox.IsEnabled = false;
        }

    }
}
