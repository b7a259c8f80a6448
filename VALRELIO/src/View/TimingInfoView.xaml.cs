/*
 * Timing info window code-behind: it builds its XAML and can be closed through ICloseable.
 */
using System.Windows;
using VALRELIO.Contracts.Interfaces;

namespace VALRELIO.View
{
    public partial class TimingInfoView : Window, ICloseable
    {

        public TimingInfoView()
        {
            this.InitializeComponent();
        }
    }
}
