namespace VALRELIO.View
{
    public partial class ChartCopyView
    {
        public ChartCopyView()
        {
            this.InitializeComponent();
        }
    }
}
