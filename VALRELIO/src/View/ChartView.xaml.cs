namespace VALRELIO.View
{
    public partial class ChartView
    {
        public ChartView()
        {
            this.InitializeComponent();
        }
    }
}
