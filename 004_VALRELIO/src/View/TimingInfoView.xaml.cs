using System.Windows;

namespace VALRELIO.View
{
    public partial class TimingInfoView : Window
    {

        public TimingInfoView()
        {
            this.InitializeComponent();
        }
    }
}
